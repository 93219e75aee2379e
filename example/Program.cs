using System;
using FENRERIA;

namespace Example
{
	/// <summary>
	/// Prints each image's EXIF information through the format string given first.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			for(int i = 1; i < args.Length; i++)
			{
				try
				{
					Console.WriteLine(args[i] + ": " + EXIF.formatEXIFInfo(EXIF.getEXIFInfo(args[i]), args[0]));
				}
				catch(Exception e)
				{
					Console.WriteLine(args[i] + ": " + e.Message);
				}
			}
		}
	}
}
