/*
 * Packs a list of files into a zip archive and unpacks an archive into a single folder, both
 * through SharpZipLib with an optional password. DoZip stores each file under its bare name;
 * DoUnzip strips any folder path from entries and reports every file it wrote. The two methods
 * share no state.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib;

namespace ObvaZo.Mobile.CxPool
{
    public class CxZip
    {
		public static void DoZip(string zipFile, string[] filesToZip, string password)
        {
			try
			{
				using (ZipOutputStream oStream = new ZipOutputStream(File.Create(zipFile)))
				{
					oStream.SetLevel(3); // not maximum compression because of optimization of CPU
					if (!string.IsNullOrEmpty(password))
						oStream.Password = password;

					foreach (string inFile in filesToZip)
					{
						FileInfo fileInfo = new FileInfo(inFile);

						// Only the file name is kept, so two inputs with the same name from
						// different folders produce entries with identical names.
						ZipEntry entry = new ZipEntry(Path.GetFileName(inFile));
						entry.DateTime = DateTime.Now;
						entry.Size = fileInfo.Length;
						entry.AESKeySize = 256;

						oStream.PutNextEntry(entry);

						using (FileStream iStream = File.OpenRead(inFile))
						{
							StreamUtils.Copy(iStream, oStream, new byte[4096]);
						}
						oStream.CloseEntry();
					}

					oStream.Finish();
					oStream.Close();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		public static void DoUnzip(string zipFile, string strUnzipPath, string password, out List<string> listUnzippedFiles)
		{
			// Assigned before the try so the out parameter is set on every path; the catch empties
			// it before rethrowing.
			listUnzippedFiles = new List<string>();
			try
			{
				using (Stream zipFileStream = File.OpenRead(zipFile))
				{
					using (ZipFile zipfile = new ZipFile(zipFileStream))
					{
						if (!string.IsNullOrEmpty(password))
							zipfile.Password = password;

						foreach (ZipEntry zipEntry in zipfile)
						{
							// Directory entries are skipped, so the archive's folder tree is not
							// recreated.
							if (zipEntry.IsFile)
							{
								// Fix, wenn noch Verzeichnisinformationen in der ZIP-Datei stehen, muessen diese entfernt werden
								// Deshalb den Dateinamen von den Verzeichnissen loesen
								string fileName = zipEntry.Name;
								// For example, entries a/x.txt and b/x.txt both go to
								// strUnzipPath/x.txt, and the later one overwrites the earlier
								// because File.Create truncates.
								fileName = Path.GetFileName(fileName);
								string fullPath = Path.Combine(strUnzipPath, fileName);
								// Creates strUnzipPath if it is absent; since the name has no
								// folder part, this is the only level needed.
								Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
								byte[] buffer = new byte[4096];     // 4K is optimum
								using (Stream zipStream = zipfile.GetInputStream(zipEntry))
								{
									using (Stream fileStream = File.Create(fullPath))
									{
										StreamUtils.Copy(zipStream, fileStream, buffer);
										listUnzippedFiles.Add(fullPath);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				listUnzippedFiles.Clear();
				throw ex;
			}
		}

	}
}
