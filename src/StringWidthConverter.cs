using System.Text;

/// <summary>
/// Half-width to full-width text, for numbers shown inside Japanese labels.
/// </summary>
public static class StringWidthConverter
{
	/// <summary>
	/// ASCII letters, digits and signs become their full-width forms and a space the ideographic
	/// space; other characters are kept.
	/// </summary>
	public static string ConvertToFullWidth( this string _text )
	{
		StringBuilder sb = new StringBuilder( _text.Length );
		foreach( char c in _text ){
			if( c >= '!' && c <= '~' ){
				sb.Append( (char)( c + 0xFEE0 ) );
			}else if( c == ' ' ){
				sb.Append( '\u3000' );
			}else{
				sb.Append( c );
			}
		}
		return sb.ToString();
	}
}
