/*
 * Builds an xlsx package by hand in a new temporary folder. It writes the content-types list, the
 * package and workbook relationship parts, a workbook naming one sheet, and that sheet's XML. It
 * then zips the folder into a file beside it and deletes the folder. Row 1 holds the headings and
 * the data rows follow in order. The caller owns the returned path and deletes it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Tests.WelreTor
{
    /// <summary>Writes a small .xlsx workbook: one sheet, its first row the headings, every cell an inline string.</summary>
    static class Workbook
    {
        public static string Write(string sheet, string[] headings, params string[][] rows)
        {
            // A GUID folder name keeps separate writes apart, and the .xlsx path is that folder's
            // name plus the extension.
            string dir = Path.Combine(Path.GetTempPath(), "WelreTor" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "_rels"));
            Directory.CreateDirectory(Path.Combine(dir, "xl", "_rels"));
            Directory.CreateDirectory(Path.Combine(dir, "xl", "worksheets"));
            const string pkg = "http://schemas.openxmlformats.org/package/2006/relationships";
            const string doc = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // The content-types part registers the rels and xml extensions and gives the workbook
            // and sheet parts their spreadsheet content types.
            Save(dir, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            Save(dir, "_rels/.rels", "<Relationships xmlns=\"" + pkg + "\"><Relationship Id=\"rId1\" Type=\"" + doc + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            // The single sheet takes the caller's name and is tied through rId1 to the workbook
            // relationship part, which points at worksheets/sheet1.xml.
            Save(dir, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + doc + "\"><sheets><sheet name=\"" + sheet + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            Save(dir, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + pkg + "\"><Relationship Id=\"rId1\" Type=\"" + doc + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            var xml = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            // Putting the headings in front of the data rows and numbering from 1 makes the
            // headings row 1 and the first data row 2.
            foreach (var (cells, r) in new[] { headings }.Concat(rows).Select((c, i) => (c, i + 1)))
            {
                xml.Append("<row r=\"" + r + "\">");
                // Null or empty cells are left out entirely, and each written cell takes its
                // column letter from its position. Text is XML-escaped and stored inline, so no
                // shared-strings part is needed.
                for (int c = 0; c < cells.Length; c++)
                    if (!string.IsNullOrEmpty(cells[c]))
                        xml.Append("<c r=\"" + Column(c) + r + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(cells[c]) + "</t></is></c>");
                xml.Append("</row>");
            }
            Save(dir, "xl/worksheets/sheet1.xml", xml.Append("</sheetData></worksheet>").ToString());
            string path = dir + ".xlsx";
            // The folder's contents go at the archive root, which gives the part paths that the
            // relationships name.
            ZipFile.CreateFromDirectory(dir, path);
            Directory.Delete(dir, true);
            return path;
        }

        /// <summary>
        /// Turns a zero-based index into column letters: 0 is A and 25 is Z. 26 gives Column(0) + A
        /// = AA, and 52 gives Column(1) + A = BA.
        /// </summary>
        static string Column(int c) => c < 26 ? ((char)('A' + c)).ToString() : Column(c / 26 - 1) + (char)('A' + c % 26);

        /// <summary>
        /// Forward slashes in part names become the platform separator, and every part is prefixed
        /// with the XML declaration.
        /// </summary>
        static void Save(string dir, string name, string xml) =>
            File.WriteAllText(Path.Combine(dir, name.Replace('/', Path.DirectorySeparatorChar)), "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
    }
}
