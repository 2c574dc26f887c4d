/*
 * Converts ASCII characters to their full-width forms.
 */
using System.Text;

/// <summary>
/// 文字列の拡張
/// </summary>
public static class StringExtension
{
	/// <summary>
	/// 半角を全角に変換
	/// </summary>
	/// <param name="_str">文字列</param>
	/// <param name="_numOnly">true:数字だけ変換 false:英数字・記号・空白を変換</param>
	public static string ConvStrEm( string _str, bool _numOnly )
	{
		// A null _str throws at Length.
		StringBuilder builder = new StringBuilder( _str.Length );
		foreach( char c in _str )
		{
			if( c >= '0' && c <= '9' )
			{
				// A fixed offset maps '0'..'9' onto full-width digits; '!'..'~' use the same kind
				// of offset below.
				builder.Append( (char)( c - '0' + '０' ) );
			}
			else if( !_numOnly && c == ' ' )
			{
				builder.Append( '　' );
			}
			else if( !_numOnly && c >= '!' && c <= '~' )
			{
				builder.Append( (char)( c - '!' + '！' ) );
			}
			else
			{
				builder.Append( c );
			}
		}
		return builder.ToString();
	}
}
