/*
 * Names the base that each Xcode project path is resolved against.
 */
namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum {
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT
	};
}
