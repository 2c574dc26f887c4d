/*
 * Stores a list under one PlayerPrefs key as a single comma-joined string, and parses that string
 * back into a list of the same element type. DateTime values go through their 64-bit binary form,
 * so both the tick count and the kind come back. Other values use invariant-culture conversion in
 * both directions, so the saved text does not depend on the device locale.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// リストを PlayerPrefs に文字列として保存・読込する
/// </summary>
public static class PlayerPrefsUtility
{
    // 要素の区切り
    private const char SEPARATOR = ',';

    public static void SaveList<T>( string _key, List<T> _list )
    {
        string[] items = new string[ _list.Count ];
        for( int i = 0; i < _list.Count; i++ )
        {
            object item = _list[ i ];
            if( item is System.DateTime )
            {
                items[ i ] = ( (System.DateTime)item ).ToBinary().ToString( CultureInfo.InvariantCulture );
            }
            else
            {
                items[ i ] = System.Convert.ToString( item, CultureInfo.InvariantCulture );
            }
        }
        PlayerPrefs.SetString( _key, string.Join( SEPARATOR.ToString(), items ) );
    }

    // 保存がなければ空のリストを返す
    public static List<T> LoadList<T>( string _key )
    {
        List<T> list = new List<T>();
        string data = PlayerPrefs.GetString( _key, "" );
        // An empty stored string also means an empty list, so saving an empty list and loading it
        // gives zero items rather than one empty element.
        if( data == "" )
        {
            return list;
        }
        foreach( string item in data.Split( SEPARATOR ) )
        {
            if( typeof( T ) == typeof( System.DateTime ) )
            {
                list.Add( (T)(object)System.DateTime.FromBinary( long.Parse( item, CultureInfo.InvariantCulture ) ) );
            }
            else
            {
                list.Add( (T)System.Convert.ChangeType( item, typeof( T ), CultureInfo.InvariantCulture ) );
            }
        }
        return list;
    }
}
