namespace FlatBuffers
{
    /// <summary>
    /// All structs in the generated code derive from this class, and add their own accessors.
    /// </summary>
    public abstract class Struct{
        /// <summary>
        /// Absolute position of this struct in bb. Structs have no vtable, so accessors read fields
        /// at fixed distances from here.
        /// </summary>
        protected int bb_pos; // Must contain the offset of the struct.
        protected ByteBuffer bb;
        protected Struct() {}
    }
}
