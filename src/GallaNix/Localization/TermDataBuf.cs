/*
 * Accessors and builder helpers for the FlatBuffers table of one term: a name string in slot 0, an
 * integer ID in slot 1 and a vector of translation strings in slot 2. LocalizationManager first
 * creates all strings and the vector, then builds the table with StartTermDataBuf, the Add calls
 * and EndTermDataBuf. Readers reach it through the LocaleBuf term vector.
 */
namespace GallaNix.Localization
{
using FlatBuffers;

public sealed class TermDataBuf : Table {
  public static TermDataBuf GetRootAsTermDataBuf(ByteBuffer _bb) { return GetRootAsTermDataBuf(_bb, new TermDataBuf()); }
  public static TermDataBuf GetRootAsTermDataBuf(ByteBuffer _bb, TermDataBuf obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public TermDataBuf __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public string Term { get { int o = __offset(4); return o != 0 ? __string(o + bb_pos) : null; } }
  /// <summary>
  /// AddInt skips a value equal to its default, so an ID of 0 is never written and reads back
  /// through this default.
  /// </summary>
  public int ID { get { int o = __offset(6); return o != 0 ? bb.GetInt(o + bb_pos) : (int)0; } }
  /// <summary>
  /// Each element is an offset to a string. j is not checked against LanguagesLength.
  /// </summary>
  public string GetLanguages(int j) { int o = __offset(8); return o != 0 ? __string(__vector(o) + j * 4) : null; }
  public int LanguagesLength { get { int o = __offset(8); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<TermDataBuf> CreateTermDataBuf(FlatBufferBuilder builder,
      StringOffset Term = default(StringOffset),
      int ID = 0,
      VectorOffset Languages = default(VectorOffset)) {
    // Strings and the vector must already exist, because FlatBuffers cannot create them while this
    // table is open.
    builder.StartObject(3);
    TermDataBuf.AddLanguages(builder, Languages);
    TermDataBuf.AddID(builder, ID);
    TermDataBuf.AddTerm(builder, Term);
    return TermDataBuf.EndTermDataBuf(builder);
  }

  public static void StartTermDataBuf(FlatBufferBuilder builder) { builder.StartObject(3); }
  public static void AddTerm(FlatBufferBuilder builder, StringOffset TermOffset) { builder.AddOffset(0, TermOffset.Value, 0); }
  public static void AddID(FlatBufferBuilder builder, int ID) { builder.AddInt(1, ID, 0); }
  public static void AddLanguages(FlatBufferBuilder builder, VectorOffset LanguagesOffset) { builder.AddOffset(2, LanguagesOffset.Value, 0); }
  /// <summary>
  /// Offsets are added last to first because FlatBuffers fills vectors from the end.
  /// </summary>
  public static VectorOffset CreateLanguagesVector(FlatBufferBuilder builder, StringOffset[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartLanguagesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<TermDataBuf> EndTermDataBuf(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<TermDataBuf>(o);
  }
}

}
