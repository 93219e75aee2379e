using System;
using System.Drawing.Imaging;
 
namespace FENRERIA 
{ 
	/// <summary> 
	/// Stores information parsed from EXIF tag of image
	/// </summary> 
	public class EXIFInfo
	{
		public DateTime DateTime;
		public int Width;
		public int Height;
		public string Make;
		public string Model;

		public EXIFInfo()
		{
			// MinValue marks "no date read"; formatEXIFInfo skips the date tokens when it sees it.
			DateTime = DateTime.MinValue;
		}
	}
}
