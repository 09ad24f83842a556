// Stand-in for the zip plug-in: hands on to System.IO.Compression.
using System.IO.Compression;

public class ZipUtil
{
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
