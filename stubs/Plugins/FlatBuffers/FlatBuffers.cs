// Stand-in for the old FlatBuffers C# library's ByteBuffer and FlatBufferBuilder (namespace FlatBuffers).
// The rest of that library (Table, Struct, Offset<T>, StringOffset, VectorOffset) is in src/FlatBuffers,
// so, as in the original project, this file is compiled into the scripts' assembly (src/Assembly-CSharp.csproj
// includes it; Plugins.csproj leaves it out). Both classes hand the work on to the current library, the
// Google.FlatBuffers package (referenced by Plugins.csproj, reaching the scripts through it), which writes
// and reads the same binary format.
namespace FlatBuffers
{
    public class ByteBuffer
    {
        readonly byte[] m_data;
        readonly Google.FlatBuffers.ByteBuffer m_bb;

        public ByteBuffer(byte[] buffer)
        {
            m_data = buffer;
            m_bb = new Google.FlatBuffers.ByteBuffer(buffer);
        }

        // The whole underlying array (the data starts at Position).
        public byte[] Data { get { return m_data; } }

        public int Position { get { return m_bb.Position; } }

        public byte Get(int index) { return m_bb.Get(index); }

        public short GetShort(int index) { return m_bb.GetShort(index); }

        public int GetInt(int index) { return m_bb.GetInt(index); }
    }

    public class FlatBufferBuilder
    {
        readonly Google.FlatBuffers.FlatBufferBuilder m_builder;

        public FlatBufferBuilder(int initialSize)
        {
            m_builder = new Google.FlatBuffers.FlatBufferBuilder(initialSize);
        }

        public StringOffset CreateString(string s) { return new StringOffset(m_builder.CreateString(s).Value); }

        public void StartObject(int numfields) { m_builder.StartTable(numfields); }

        // The finished table's offset.
        public int EndObject() { return m_builder.EndTable(); }

        public void StartVector(int elemSize, int count, int alignment) { m_builder.StartVector(elemSize, count, alignment); }

        public VectorOffset EndVector() { return new VectorOffset(m_builder.EndVector().Value); }

        // Writes a vector element: the offset, relative to where it lands.
        public void AddOffset(int off) { m_builder.AddOffset(off); }

        // Field o of the open table; a value equal to the default d is left out.
        public void AddOffset(int o, int x, int d) { m_builder.AddOffset(o, x, d); }

        public void AddInt(int o, int x, int d) { m_builder.AddInt(o, x, d); }

        public void AddBool(int o, bool x, bool d) { m_builder.AddBool(o, x, d); }

        // Ends the buffer with the root table and the 4-character file identifier.
        public void Finish(int rootTable, string fileIdentifier) { m_builder.Finish(rootTable, fileIdentifier); }
    }
}
