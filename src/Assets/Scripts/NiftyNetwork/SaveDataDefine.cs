// NiftyNetwork.cs の「using SaveDataDefine;」が参照する名前空間（中で使われる型はない）
namespace SaveDataDefine
{
}
