namespace FlatBuffers
{
    /// <summary>
    /// Offset class for typesafe assignments and type-checking when using FlatBuffers.
    /// </summary>
    public struct Offset<T> where T : class
    {
        /// <summary>
        /// Separate wrapper types stop a table, string or vector offset from being passed where
        /// another kind is expected.
        /// </summary>
        public int Value;
        public Offset(int value) { Value = value; }
    }

    /// <summary>
    /// Offset class for typesafe assignments and type-checking when using FlatBuffers.
    /// </summary>
    public struct StringOffset
    {
        public int Value;
        public StringOffset(int value) { Value = value; }
    }

    /// <summary>
    /// Offset class for typesafe assignments and type-checking when using FlatBuffers.
    /// </summary>
    public struct VectorOffset
    {
        public int Value;
        public VectorOffset(int value) { Value = value; }
    }
}
