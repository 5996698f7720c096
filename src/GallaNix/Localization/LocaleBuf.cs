/*
 * Reads and writes the root FlatBuffers table of a locale file, which holds a vector of
 * LanguageBuf tables and a vector of TermDataBuf tables and is tagged with "LCLE". Writers build
 * both vectors first, then the table through CreateLocaleBuf or the Start/Add/End calls, and seal
 * it with FinishLocaleBufBuffer. Readers call GetRootAsLocaleBuf and index each vector below
 * LangLength or TermLength.
 */
namespace GallaNix.Localization
{
using FlatBuffers;

public sealed class LocaleBuf : Table {
  public static LocaleBuf GetRootAsLocaleBuf(ByteBuffer _bb) { return GetRootAsLocaleBuf(_bb, new LocaleBuf()); }
  /// <summary>
  /// The root offset stored at the buffer position is relative to that position, so the table
  /// begins at that value plus the position.
  /// </summary>
  public static LocaleBuf GetRootAsLocaleBuf(ByteBuffer _bb, LocaleBuf obj) { return (obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  /// <summary> returns true if the buffer is of the proper type. </summary>
  public static bool LocaleBufBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "LCLE"); }
  public LocaleBuf __init(int _i, ByteBuffer _bb) { bb_pos = _i; bb = _bb; return this; }

  public LanguageBuf GetLang(int j) { return GetLang(new LanguageBuf(), j); }
  /// <summary>
  /// Each element is a 4-byte offset that __indirect follows to a table. j is not checked against
  /// LangLength, and a buffer written without this field gives null.
  /// </summary>
  public LanguageBuf GetLang(LanguageBuf obj, int j) { int o = __offset(4); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
  public int LangLength { get { int o = __offset(4); return o != 0 ? __vector_len(o) : 0; } }
  public TermDataBuf GetTerm(int j) { return GetTerm(new TermDataBuf(), j); }
  public TermDataBuf GetTerm(TermDataBuf obj, int j) { int o = __offset(6); return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null; }
  public int TermLength { get { int o = __offset(6); return o != 0 ? __vector_len(o) : 0; } }

  public static Offset<LocaleBuf> CreateLocaleBuf(FlatBufferBuilder builder,
      VectorOffset Lang = default(VectorOffset),
      VectorOffset Term = default(VectorOffset)) {
    // Fields can be added in any order because each value is bound to its slot. A default
    // VectorOffset equals AddOffset's default of 0, so that field is left out and reads back with
    // length 0.
    builder.StartObject(2);
    LocaleBuf.AddTerm(builder, Term);
    LocaleBuf.AddLang(builder, Lang);
    return LocaleBuf.EndLocaleBuf(builder);
  }

  public static void StartLocaleBuf(FlatBufferBuilder builder) { builder.StartObject(2); }
  public static void AddLang(FlatBufferBuilder builder, VectorOffset LangOffset) { builder.AddOffset(0, LangOffset.Value, 0); }
  /// <summary>
  /// Elements are added last to first because FlatBuffers fills vectors from the end, which leaves
  /// them in array order when read.
  /// </summary>
  public static VectorOffset CreateLangVector(FlatBufferBuilder builder, Offset<LanguageBuf>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartLangVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static void AddTerm(FlatBufferBuilder builder, VectorOffset TermOffset) { builder.AddOffset(1, TermOffset.Value, 0); }
  public static VectorOffset CreateTermVector(FlatBufferBuilder builder, Offset<TermDataBuf>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void StartTermVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<LocaleBuf> EndLocaleBuf(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<LocaleBuf>(o);
  }
  public static void FinishLocaleBufBuffer(FlatBufferBuilder builder, Offset<LocaleBuf> offset) { builder.Finish(offset.Value, "LCLE"); }
}


}
