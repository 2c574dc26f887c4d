/// <summary>
/// サーバーのフィールド値の一覧（番号 = サーバーに保存する値）
/// </summary>
public class NetworkFieldList
{
    // 列
    public const int NAME = 0;

    // 出身地 [address, NAME]
    public static string[,] AddressList = ToTable( OnlineUserData.AddressList );

    /// <summary>
    /// Wraps each name as a one-column row, so the row index is the stored value and column NAME
    /// holds the text; an empty array gives a table with no rows.
    /// </summary>
    private static string[,] ToTable( string[] _names )
    {
        string[,] table = new string[ _names.Length, 1 ];
        for( int i = 0; i < _names.Length; i++ )
        {
            table[ i, NAME ] = _names[ i ];
        }
        return table;
    }
}
