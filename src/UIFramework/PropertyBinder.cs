using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UIFramework
{
    /// <summary>
    /// Remembers which handler a view wants on which BindableProperty field of its context, and
    /// attaches or detaches all of them at once when a context is bound or unbound.
    /// </summary>
    public class PropertyBinder<T> where T : BaseContext
    {
        private delegate void BindHandler(T _context);

        private readonly List<BindHandler> m_binders = new List<BindHandler>();
        private readonly List<BindHandler> m_unbinders = new List<BindHandler>();

        #region // method: >>>
        /// <summary>
        /// _name is the name of a public BindableProperty field of the context. The field is looked
        /// up on the bound context's own type, so a field declared by a subclass of T is found too.
        /// Handlers added after a Bind only take effect with the next Bind.
        /// </summary>
        public void Add<TProperty>(string _name, BindableProperty<TProperty>.ValueChangedHandler _valueChangedHandler)
        {
            m_binders.Add(delegate(T _context)
            {
                BindableProperty<TProperty> property = getProperty<TProperty>(_context, _name);
                if (property != null)
                {
                    property.OnValueChanged += _valueChangedHandler;
                }
            });

            m_unbinders.Add(delegate(T _context)
            {
                BindableProperty<TProperty> property = getProperty<TProperty>(_context, _name);
                if (property != null)
                {
                    property.OnValueChanged -= _valueChangedHandler;
                }
            });
        }

        /// <summary>
        /// Most views bind the touched object ("SelectedTarget") and pass the handler without type
        /// arguments, which a method group cannot infer.
        /// </summary>
        public void Add(string _name, BindableProperty<GameObject>.ValueChangedHandler _valueChangedHandler)
        {
            Add<GameObject>(_name, _valueChangedHandler);
        }

        public void Bind(T _context)
        {
            if (_context == null)
                return;

            for (int i = 0; i < m_binders.Count; ++i)
            {
                m_binders[i](_context);
            }
        }

        public void Unbind(T _context)
        {
            if (_context == null)
                return;

            for (int i = 0; i < m_unbinders.Count; ++i)
            {
                m_unbinders[i](_context);
            }
        }
        #endregion // method: <<<

        #region // private method >>>
        /// <summary>
        /// A missing field or one of another property type is logged and skipped, so one wrong name
        /// does not keep the other handlers from binding.
        /// </summary>
        private static BindableProperty<TProperty> getProperty<TProperty>(T _context, string _name)
        {
            FieldInfo field = _context.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.Public);
            BindableProperty<TProperty> property = (field != null) ? field.GetValue(_context) as BindableProperty<TProperty> : null;

            if (property == null)
            {
                Debug.LogError(string.Format("PropertyBinder: {0} has no BindableProperty<{1}> field '{2}'", _context.GetType().Name, typeof(TProperty).Name, _name));
            }

            return property;
        }
        #endregion // private method <<<
    }
}
