using System;
using System.Drawing; 
using System.Drawing.Imaging;
using System.IO; 
using System.Text; 
 
namespace FENRERIA 
{ 
	/// <summary> 
	/// Reads EXIF information from image files and formats it.
	/// </summary> 
	public class EXIF 
	{ 
		/// <summary>
		/// States used while parsing the format string
		/// </summary>
		private enum ParseState 
		{
			/// <summary>
			/// Copies format characters to the output; a '}' seen here is copied as plain text.
			/// </summary>
			Normal,
			/// <summary>
			/// Inside braces: characters are collected until the next '}', and a nested '{' becomes
			/// part of the token.
			/// </summary>
			StartToken
		}

		public EXIF()
		{

		}
		/// <summary>
		/// Gets date time, make and model of file
		/// </summary>
		/// <param name="filePath">Full path of the file</param>
		/// <returns>EXIFInfo object containing EXIF info</returns>
		public static EXIFInfo getEXIFInfo(string filePath)
		{
			// First see if file exists
			if(!File.Exists(filePath))
			{
				// File.Exists also returns false for a null or empty path or an unreadable
				// location, so those give this message too.
				throw (new Exception("File " + filePath + " not found!"));
			}

			Image image = null;
			try
			{
				image = Image.FromFile(filePath);
			}
			catch(Exception)
			{
				// Any load failure is reported with this message, including the
				// OutOfMemoryException that GDI+ raises for unrecognised formats.
				throw (new Exception("File " + filePath + " is not a valid image!"));
			}

			// Stores EXIF date
			string dateTaken = null;
			// Stores image width
			int width = -1;
			// Stores image height
			int height = -1;
			
			// Stores camera manufacturer
			string make = null;
			// Stores camera model
			string model = null;

			// When a tag is absent, GetPropertyItem throws ArgumentException, so a missing date,
			// make or model ends in the exception below.
			try
			{
				// Pull date time EXIF info
				PropertyItem propItem = image.GetPropertyItem(0x0132);
				if(propItem != null)
				{
					byte[] propBytes = propItem.Value;
					// The whole value is decoded, trailing terminator included; parseDateTime
					// reads only positions 0 to 18, so extra characters do not matter.
					dateTaken = Encoding.ASCII.GetString(propBytes);
				}

				// Pull camera manufacturer EXIF info
				propItem = image.GetPropertyItem(0x010f);
				if(propItem != null)
				{
					byte[] propBytes = propItem.Value;
					// EXIF ASCII values end in a null byte, which the length minus one drops. A
					// zero-length value gives a count of -1, which throws and is reported as
					// invalid EXIF.
					make = Encoding.ASCII.GetString(propBytes, 0, propBytes.Length - 1);
				}

				// Pull camera model number EXIF info
				propItem = image.GetPropertyItem(0x0110);
				if(propItem != null)
				{
					byte[] propBytes = propItem.Value;
					model = Encoding.ASCII.GetString(propBytes, 0, propBytes.Length - 1);
				}

				// Get width of image
				width = (int)image.PhysicalDimension.Width;

				// Get height of image
				height = (int)image.PhysicalDimension.Height;
			}
			catch(Exception)
			{
				throw (new Exception("File " + filePath + " does not contain valid EXIF information!"));
			}
			finally
			{
				// Dispose of image otherwise will have an outstanding lock
				image.Dispose();
			}

			// Create an EXIFInfo object
			EXIFInfo info = new EXIFInfo();

			// Parse date time, asign to ExifInfo
			if(dateTaken != null)
			{
				// Runs outside the try, so a malformed date string raises its parse exception
				// directly rather than the invalid-EXIF message.
				info.DateTime = parseDateTime(dateTaken);
			}

			// Make camera manufacturer available
			if(make != null)
			{
				info.Make = make;
			}

			// Make camera model available
			if(model != null)
			{
				info.Model = model;
			}

			// Assign image width and height to ExifInfo
			if(width != -1)
			{
				info.Width = width;
			}

			if(height != -1)
			{
				info.Height = height;
			}

			// Return new EXIFInfo object
			return info;
		}

		/// <summary>
		/// Appends each byte's decimal value with no separator, e.g. {1, 23} gives "123".
		/// </summary>
		private static string numericalStringFromByteArray(byte[] array)
		{
			// Create output string
			StringBuilder output = new StringBuilder();

			// We are looking to put each byte in a separate part of the 
			// string
			for(int i = 0; i < array.Length; i++)
			{
				// Append byte to string
				output.Append(array[i].ToString());
			}

			// Return string
			return output.ToString();
		}

		/// <summary>
		/// Expects "2003:12:02 14:05:44", which gives 2003, 12, 2, 14, 5, 44. A shorter string or
		/// non-digit fields throw.
		/// </summary>
		private static DateTime parseDateTime(string dateTime)
		{
			// Yyyy:MM:dd hh:mm:ss
			// 0000000000111111111
			// 0123456789012345678
			
			// First parse year
			int year = Convert.ToInt32(dateTime.Substring(0, 4));

			// Next parse month
			int month = Convert.ToInt32(dateTime.Substring(5, 2));

			// Next parse day
			int day = Convert.ToInt32(dateTime.Substring(8, 2));

			// Next parse hour
			int hour = Convert.ToInt32(dateTime.Substring(11, 2));

			// Now minute
			int minute = Convert.ToInt32(dateTime.Substring(14, 2));

			// Sec
			int second = Convert.ToInt32(dateTime.Substring(17, 2));

			// Create date time object
			return (new DateTime(year, month, day, hour, minute, second));
		}

		private static int parseInteger(string str)
		{
			return Convert.ToInt32(str);
		}
		/// <summary>
		/// Determines if a file is a valid JPEG image
		/// </summary>
		/// <param name="filePath">Full path of file to check</param>
		/// <returns>True if file is a valid image, false otherwise</returns>
		private static bool isJPEG(string filePath)
		{
			Bitmap bmap;
			try
			{
				bmap = new Bitmap(filePath);
			}
			catch(Exception)
			{
				// Not a valid image, return false
				return false;
			}

			try
			{
				ImageFormat imgFormat = bmap.RawFormat;

				return imgFormat.Equals(ImageFormat.Jpeg);
			}
			finally
			{
				bmap.Dispose();
			}
		}

		/// <summary>
		/// Checks a file for EXIF information.
		/// </summary> 
		/// <param name="filePath">The path to the image file to check
		/// </param> 
		/// <returns>
		/// True if the file contains EXIF information, otherwise false.
		/// </returns>
		private static bool hasEXIF(string filePath) 
		{ 
			// The empty array means an image with no property items and a load failure both lead
			// to false.
			Image image = null;
			PropertyItem[] properties = new PropertyItem[0];

			// Check to see if file is a valid image
			try
			{
				image = Image.FromFile(filePath);
				properties = image.PropertyItems;
			}
			catch(Exception)
			{
				return false;
			}
			finally
			{
				if(image != null)
				{
					image.Dispose();
				}
			}
			
			// See if there are any EXIF properties
			return !(properties.Length == 0);
		}

		/// <summary>
		/// Formats EXIF info
		/// </summary>
		/// <param name="info">EXIFInfo object to format</param>
		/// <param name="format">
		/// Various accepted formatting keywords:
		///     {wd}: Image width (pixels)
		///     {ht}: Image height (Pixels)
		///     {m1}: Numeric month 0 padded e.g. 02
		///     {m2}: Numeric month e.g. 2
		///     {m3}: Long month name e.g. February
		///     {m4}: Short month name e.g. Feb
		///     {d1}: Numeric day of month 0 padded e.g. 02
		///     {d2}: Numeric day of month e.g. 2
		///     {dy}: Long day of week e.g. Tuesday
		///     {hh}: Hour 0 padded (24 hour clock) e.g. 02
		///     {mm}: Minute 0 padded e.g. 02
		///     {ss}: Second 0 padded e.g. 02
		///     {md}: Camera model e.g. DMC-FZ2
		///     {mk}: Camera manufacturer e.g. Panasonic
		///     {y1}: 4 digit year, 0 padded
		///     {y2}: 2 digit year (as it would appear on calendar)
		///
		/// e.g. "{m3}, {d1} {y1} {hh}:{mm}:{ss}" could format to
		/// "December, 02 2003 14:05:44"
		/// </param>
		/// <returns>Formatted EXIF info</returns>
		public static string formatEXIFInfo(EXIFInfo info, string format)
		{
			// Create output string
			StringBuilder output = new StringBuilder();

			// Holds current parse state
			ParseState state = ParseState.Normal;

			// Token
			string token = "";

			// Parse format string
			for(int i = 0; i < format.Length; i++)
			{
				// Determine state
				switch(state)
				{
					case ParseState.Normal:
						// If we're not starting a token just append the character
						if(format[i] != '{')
						{
							output.Append(format[i].ToString());
						}
						else
						{
							// Signal that we are starting a new token
							state = ParseState.StartToken;
							// The token is reset on every '{' so a previous token's text cannot
							// leak in. A '{' with no closing '}' drops everything after it.
							token = "";
						}
						break;

					case ParseState.StartToken:
						// If we're not ending the token then take the character into account
						if(format[i] != '}')
						{
							token += format[i].ToString();
						}
						else
						{
							// We're finished parsing the token
							// So lets find the best match
							switch(token.Trim().ToLower())
							{	
								//year
								case "y1":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:0000}",
												info.DateTime.Year));
									break;
								case "y2":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:0000}",
												info.DateTime.Year).Substring(2, 2));
									break;

								//month
								case "m1":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:00}",
												info.DateTime.Month));
									break;
								case "m2":
									if (info.DateTime != DateTime.MinValue)
										output.Append(info.DateTime.Month.ToString());
									break;
								case "m3":
									if (info.DateTime != DateTime.MinValue)
										output.Append(getMonthName(info.DateTime.Month));
									break;
								case "m4":
									if (info.DateTime != DateTime.MinValue)
										output.Append(getMonthName(info.DateTime.Month).Substring(0, 3));
									break;

								//day
								case "d1":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:00}",
												info.DateTime.Day));
									break;
								case "d2":
									if (info.DateTime != DateTime.MinValue)
										output.Append(info.DateTime.Day.ToString());
									break;
								case "dy":
									// The DayOfWeek enum name is English whatever the current
									// culture.
									if (info.DateTime != DateTime.MinValue)
										output.Append(info.DateTime.DayOfWeek.ToString());
									break;

								//hours, mins, seconds
								case "hh":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:00}",
												info.DateTime.Hour));
									break;
								case "mm":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:00}",
												info.DateTime.Minute));
									break;
								case "ss":
									if (info.DateTime != DateTime.MinValue)
										output.Append(string.Format("{0:00}",
												info.DateTime.Second));
									break;

								//tags
								case "wd":
									// Width and height are written only when a date was read, the
									// same condition the date tokens use.
									if (info.DateTime != DateTime.MinValue)
										output.Append(info.Width.ToString());
									break;
								case "ht":
									if (info.DateTime != DateTime.MinValue)
										output.Append(info.Height.ToString());
									break;
								case "mk":
									if (info.Make != null)
										output.Append(info.Make);
									break;
								case "md":
									if (info.Model != null)
										output.Append(info.Model);
									break;
							}

							state = ParseState.Normal;
						}

						break;
				}
			}

			// Return formatted EXIF info
			return output.ToString();
		}

		private static string getMonthName(int month)
		{
			switch(month)
			{
				case 1: 
					return "January";
				case 2:
					return "February";
				case 3:
					return "March";
				case 4:
					return "April";
				case 5:
					return "May";
				case 6:
					return "June";
				case 7:
					return "July";
				case 8:
					return "August";
				case 9:
					return "September";
				case 10:
					return "October";
				case 11:
					return "November";
				case 12:
					return "December";
				default:
					return "Unknown";
			}
		}
	} 
}
