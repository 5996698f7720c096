using System;
using System.Text;

namespace FlatBuffers
{
    /// <summary>
    /// All tables in the generated code derive from this class, and add their own accessors.
    /// </summary>
    public abstract class Table
    {
        protected int bb_pos;
        protected ByteBuffer bb;
        protected Table() {}

        // Look up a field in the vtable, return an offset into the object, or 0 if the field is not
        // present.
        protected int __offset(int vtableOffset) { int vtable = this.bb_pos - this.bb.GetInt(this.bb_pos); return vtableOffset < this.bb.GetShort(vtable) ? (int)this.bb.GetShort(vtable + vtableOffset) : 0; }
        protected int __indirect(int offset) { return offset + this.bb.GetInt(offset); }

        // Retrieve a string from the buffer.
        protected string __string(int offset) { offset += this.bb.GetInt(offset); var len = this.bb.GetInt(offset); var startPos = offset + sizeof(int); return Encoding.UTF8.GetString(this.bb.Data, startPos, len); }

        // Retrieve the relative offset stored at "offset"
        protected int __vector_len(int offset) { offset += this.bb_pos; offset += this.bb.GetInt(offset);  return this.bb.GetInt(offset); }

        // Lookup the vector at field offset
        protected int __vector(int offset) { offset += this.bb_pos; return offset + this.bb.GetInt(offset) + sizeof(int); }

        // Initialize any Table-derived type to point to the union at the given offset.
        protected TTable __union<TTable>(TTable t, int offset) where TTable : Table { offset += this.bb_pos; t.bb_pos = offset + this.bb.GetInt(offset); t.bb = this.bb; return t; }

        /// <summary>
        /// The identifier sits right after the 4-byte root offset at Position. Any string not
        /// exactly 4 characters long throws.
        /// </summary>
        protected static bool __has_identifier(ByteBuffer bb, string ident) { if (ident.Length != 4) throw new ArgumentException("FlatBuffers: file identifier must be length " + 4, "ident"); for (var i = 0; i < 4; i++) { if (ident[i] != (char)bb.Get(bb.Position + sizeof(int) + i)) return false; } return true; }
    }
}
