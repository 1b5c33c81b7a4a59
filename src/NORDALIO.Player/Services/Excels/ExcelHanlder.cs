/*
 * Reads and writes .xlsx workbooks at one fixed path through NPOI. GetExcelData turns one sheet
 * into rows of cell strings, and SetExcelData writes rows of strings into a new single-sheet
 * workbook that replaces the file. Both first check whether the file is in use and report failure
 * as null or false instead of throwing, and they swallow exceptions the same way.
 */
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NORDALIO.General.Domain;
namespace NORDALIO.Player.Services.Excels
{
    public class ExcelHanlder
    {
        readonly string filePath;
        public ExcelHanlder(string filePath)
        {
            this.filePath = filePath;
        }
        /// <summary>
        /// 获取excel数据表
        /// </summary>
        /// <param name="page">页数</param>
        /// <returns></returns>
        public List<List<string>> GetExcelData(int page = 0)
        {
            // IsFileInUse is an extension on the path string; when it reports the file busy, the
            // method returns null at once rather than waiting.
            if (filePath.IsFileInUse(FileMode.OpenOrCreate, FileAccess.ReadWrite) == true)
            {
                return null;
            }
            try
            {
                // With OpenOrCreate, a missing path is created instead of raising a not-found
                // error.
                using var f = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite); //打开excel文件

                IWorkbook workbook = new XSSFWorkbook(f);//构建XSSFWorkbook对象
                ISheet sheet = workbook.GetSheetAt(page);//获取指定页数据
                // LastRowNum is the zero-based index of the last row, so the loop below uses <= to
                // include it.
                int rowCount = sheet.LastRowNum;//总行数

                List<List<string>> values = new List<List<string>>();

                for (int i = 0; i <= rowCount; i++)
                {
                    var list = new List<string>();
                    IRow row = sheet.GetRow(i);
                    // Rows absent from the sheet are added as empty lists, so list positions still
                    // match sheet row indexes.
                    if (row == null)
                    {
                        values.Add(list);
                        continue;
                    }
                    short cellCount = row.LastCellNum;
                    for (int c = 0; c <= cellCount; c++)
                    {
                        ICell cell = row.GetCell(c);
                        // Absent cells add a null entry, so each entry's position matches its
                        // column index.
                        list.Add(cell?.ToString()??default);
                    }
                    values.Add(list);
                }
                return values;
            }
            catch
            {
            }
            // This point is reached only after an exception, so any read or parse failure gives
            // the same null as a busy file.
            return null;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool SetExcelData(List<List<string>> data,string name = "sheet")
        {
            if (filePath.IsFileInUse(FileMode.OpenOrCreate, FileAccess.ReadWrite) == true)
            {
                return false;
            }
            // A new workbook is built from scratch, so the file's earlier sheets and formatting
            // are not kept once it is overwritten below.
            IWorkbook workbook = new XSSFWorkbook();
            // One centered style object is shared by every cell that is written.
            ICellStyle style = workbook.CreateCellStyle();
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            try
            {
                var sheet = workbook.CreateSheet(name);
                for (int i = 0; i < data.Count; i++)
                {
                    var row = sheet.CreateRow(i);
                    for (int j = 0; j < data[i].Count; j++)
                    {
                        var cell = row.CreateCell(j);
                        cell.SetCellValue(data[i][j]);
                        cell.CellStyle = style;
                    }
                }

                using FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
                // The file is opened with Create, which truncates it, only after all cells are
                // built, so an exception while filling the sheet leaves the old file untouched.
                workbook.Write(stream, false);
                return true;
            }
            catch
            {
                // Any exception, including a null data list, is reported as false.
                return false;
            }
        }
    }
}
