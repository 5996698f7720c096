/*
 * Holds one value and calls OnValueChanged with the old and new values only when object.Equals
 * says they differ. Assigning an equal value, including null over null, raises nothing.
 */
namespace UIFramework
{
    public class BindableProperty<T>
    {
        public delegate void ValueChangedHandler(T _oldValue, T _newValue);

        /// <summary>
        /// A public field, so assigning with = instead of += replaces every existing handler.
        /// </summary>
        public ValueChangedHandler OnValueChanged;

        private T m_value;

        public T Value
        {
            get
            {
                return m_value;
            }
            set
            {
                if (!object.Equals(m_value, value))
                {
                    T oldValue = m_value;
                    m_value = value;
                    ValueChanged(oldValue, m_value);
                }
            }
        }

        public BindableProperty()
        {
        }

        private void ValueChanged(T _oldValue, T _newValue)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(_oldValue, _newValue);
            }
        }

        public string ToString()
        {
            return Value != null ? Value.ToString() : "null";
        }
    }
}
