namespace Valdemex.Components
{
    using System;

    /// <summary>
    /// Marks an event field with the value it starts with (DefaultValue) and its init order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventPropertyAttribute : Attribute
    {
        public object DefaultValue { get; set; }
        public int Init { get; set; }
    }
}
