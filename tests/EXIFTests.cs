/*
 * Tests, with xUnit against sample images in a data folder, that the EXIF reader returns the right
 * date, make, model and size, gives set messages for a missing file, a non-image and an image
 * without EXIF, and expands format tokens. Each test reads or builds its own EXIFInfo, so no test
 * depends on another.
 */
using System;
using System.IO;
using Xunit;

namespace FENRERIA.Tests
{
	public class EXIFTests
	{
		private static readonly string exifPath = Path.Combine("data", "exif.jpg");

		[Fact]
		public void ReadsDateMakeModelAndSize()
		{
			EXIFInfo info = EXIF.getEXIFInfo(exifPath);

			Assert.Equal(new DateTime(2003, 12, 2, 14, 5, 44), info.DateTime);
			Assert.Equal("Panasonic", info.Make);
			Assert.Equal("DMC-FZ2", info.Model);
			Assert.Equal(64, info.Width);
			Assert.Equal(48, info.Height);
		}

		[Fact]
		public void ReportsMissingFileInvalidImageAndMissingEXIF()
		{
			string missing = Path.Combine("data", "missing.jpg");
			Assert.Equal("File " + missing + " not found!",
				Assert.Throws<Exception>(() => EXIF.getEXIFInfo(missing)).Message);

			// A temp file holding text checks the non-image message, and finally deletes it even
			// when the assertion fails.
			string text = Path.GetTempFileName();
			try
			{
				File.WriteAllText(text, "not an image");
				Assert.Equal("File " + text + " is not a valid image!",
					Assert.Throws<Exception>(() => EXIF.getEXIFInfo(text)).Message);
			}
			finally
			{
				File.Delete(text);
			}

			string noEXIF = Path.Combine("data", "noexif.jpg");
			Assert.Equal("File " + noEXIF + " does not contain valid EXIF information!",
				Assert.Throws<Exception>(() => EXIF.getEXIFInfo(noEXIF)).Message);
		}

		[Fact]
		public void FormatsEveryToken()
		{
			EXIFInfo info = EXIF.getEXIFInfo(exifPath);

			Assert.Equal("December, 02 2003 14:05:44",
				EXIF.formatEXIFInfo(info, "{m3}, {d1} {y1} {hh}:{mm}:{ss}"));
			Assert.Equal("12 12 Dec 2 Tuesday 03 64 48 Panasonic DMC-FZ2",
				EXIF.formatEXIFInfo(info, "{m1} {m2} {m4} {d2} {dy} {y2} {wd} {ht} {mk} {md}"));
		}

		[Fact]
		public void FollowsFormatStringRules()
		{
			EXIFInfo info = new EXIFInfo();
			info.DateTime = new DateTime(2003, 12, 2, 14, 5, 44);

			// A lone closing brace stays literal text.
			Assert.Equal("a}b", EXIF.formatEXIFInfo(info, "a}b"));
			// Tokens match ignoring case and surrounding spaces, so { Y1 } expands like {y1}.
			Assert.Equal("[2003]", EXIF.formatEXIFInfo(info, "[{ Y1 }]"));
			// Unknown token names, including one beginning with an extra brace, expand to nothing.
			Assert.Equal("[]", EXIF.formatEXIFInfo(info, "[{zz}]"));
			Assert.Equal("[]", EXIF.formatEXIFInfo(info, "[{{y1}]"));
			// An unclosed token drops everything from its opening brace.
			Assert.Equal("[", EXIF.formatEXIFInfo(info, "[{y1"));
		}

		[Fact]
		public void SkipsDateMakeAndModelWhenNoneWasRead()
		{
			// A default EXIFInfo gives empty text for every date, make and model token, leaving
			// only the separators.
			Assert.Equal("||",
				EXIF.formatEXIFInfo(new EXIFInfo(), "{y1}{y2}{m1}{m2}{m3}{m4}{d1}{d2}{dy}{hh}{mm}{ss}|{mk}|{md}"));
		}
	}
}
