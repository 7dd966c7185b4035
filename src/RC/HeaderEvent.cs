/*
 * Draws a running header and footer on every PDF page as an iTextSharp page event. On pages after
 * the first, it draws a rule, the creation time on the right and, on the left, the time span of
 * the records that page is taken to hold. Every page gets a footer rule, the website, the page
 * number followed by "/" and the file name label. The total page count is unknown while pages are
 * drawn, so each footer places the static template tpl, and OnCloseDocument writes the total into
 * it once. Nothing here assigns tpl, so it has to be set before the first page ends.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace RC
{
    public class HeaderEvent : PdfPageEventHelper
    {
        /// <summary>
        /// Static, so it is one template shared by every HeaderEvent instance and every page that
        /// places it.
        /// </summary>
        public static PdfTemplate tpl;

        public BaseFont bf;
        public Font font;

        private string fileNameStr;
        private string websiteURL;

        //RC-12或者RC1数据
        private DataTable recordDT;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="baseFont"></param>        
        public HeaderEvent(BaseFont baseFont, string fileName, DataTable recordDT, string websiteURL)
        {
            bf = baseFont;
            // All header and footer text uses 7 points; OnCloseDocument sets the same size, so the
            // total matches the "n/" beside it.
            font = new Font(bf, 7);

            this.fileNameStr = fileName;
            this.recordDT = recordDT;
            this.websiteURL = websiteURL;
        }

        /// <summary>
        /// 1.PDF 中每一页打印完成时发生
        /// 使用元素表（行列）的方式输出页眉
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            // Built before the page test because the footer on every page uses it, including page
            // 1.
            string fileNameLabel = LanroVel.T._("文件名") + ": " + fileNameStr;

            //3.1设置star 移动线条就是在此块范围内
            PdfContentByte cb = writer.DirectContent;
            // SaveState and RestoreState keep the 0.8 line width from carrying over to other
            // content drawn on DirectContent.
            cb.SaveState();

            //设置页眉边线
            cb.SetLineWidth(0.8f);

            // Page 1 gets no header; headStr counts records from page 2, so page 2 shows rows 0 to
            // 599.
            if (writer.PageNumber > 1)
            {
                // The rule runs from x 60 to 540, 20 points below the top edge; the text baselines
                // at 19 sit just above it.
                cb.MoveTo(60, document.PageSize.Height - 20);
                cb.LineTo(540, document.PageSize.Height - 20);

                //右侧页眉
                Phrase myText = new Phrase(LanroVel.T._("文件创建于") + ": " + DateTime.Now.ToString(LanroVel.Consts.Default.DateTimeFormat), font);
                //左侧页眉
                Phrase myText_title = new Phrase(headStr(writer.PageNumber), font);

                //右侧页眉
                ColumnText.ShowTextAligned(cb, Element.ALIGN_RIGHT, myText, document.Right - 63 + document.LeftMargin, document.PageSize.Height - 19, 0);

                //左侧页眉
                ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT, myText_title, document.Left + 50 + document.LeftMargin, document.PageSize.Height - 19, 0);
            }

            //结束设置
            cb.Stroke();
            // Stroke draws the header path before the state is restored; on page 1 no path was
            // built, so nothing is drawn.
            cb.RestoreState();

            PdfContentByte cbFoot = writer.DirectContent;
            cbFoot.SaveState();

            //设置页脚边框线
            cbFoot.SetLineWidth(0.8f);
            // The footer rule sits 25 points above the bottom edge, under the footer text at
            // document.Bottom - 15.
            cbFoot.MoveTo(60, 25);
            cbFoot.LineTo(540, 25);
            cbFoot.Stroke();

            cbFoot.RestoreState();


            //页脚 网址，页码，文件名

            Phrase myFoot = new Phrase(websiteURL, font);
            // "/" is right-aligned to end 3 points left of center, and tpl is added at center, so
            // the total prints right after it.
            Phrase myFoot1 = new Phrase(writer.PageNumber.ToString() + "/", font);
            Phrase myFoot2 = new Phrase(fileNameLabel, font);

            //页脚模版
            cbFoot.AddTemplate(tpl, document.PageSize.Width / 2, document.Bottom - 15);

            //左侧页脚
            ColumnText.ShowTextAligned(cbFoot, Element.ALIGN_LEFT, myFoot, document.Left + 50 + document.LeftMargin, document.Bottom - 15, 0);
            //中间页脚
            ColumnText.ShowTextAligned(cbFoot, Element.ALIGN_RIGHT, myFoot1, document.PageSize.Width / 2 - 3, document.Bottom - 15, 0);
            //右侧页脚
            ColumnText.ShowTextAligned(cbFoot, Element.ALIGN_RIGHT, myFoot2, document.Right - 63 + document.LeftMargin, document.Bottom - 15, 0);
        }

        /// <summary>
        /// 2.PDF文档每打开一页都会发生
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            //2.1
            writer.PageCount = (writer.PageNumber - 1);
        }

        /// <summary>
        /// 3.用来统计总页数
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            // Runs once at close, when the page number is one past the last page, and writes the
            // page count into the shared template that every footer already placed; this is how
            // each page shows "n/total" without knowing the total while it is drawn.
            tpl.BeginText();
            tpl.SetFontAndSize(bf, 7);
            tpl.ShowText((writer.PageNumber - 1).ToString());
            tpl.EndText();
            tpl.ClosePath();
        }

        /// <summary>
        /// 拼接时间头字符串
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        private string headStr(int pageNumber)
        {
            // An empty table (Rows[0] throws) or a Time value that won't convert lands in the
            // catch, giving a blank header instead of failing the page.
            try
            {
                //每页600行
                int perPageNumber = 600;

                StringBuilder allHeadStr = new StringBuilder();
                // Below 600 rows every page shows the whole table's first to last time. Otherwise
                // page p covers rows (p-2)*600 to that plus 599, cut at the last row. With 1500
                // rows, page 3 gives 600 to 1199 and page 4 gives 1200 to 1499, since 1799 is at
                // least 1500.
                if (recordDT.Rows.Count < perPageNumber)
                {
                    allHeadStr.Append(LanroVel.T._("从") + " " + Convert.ToDateTime(recordDT.Rows[0]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat) + " " + LanroVel.T._("至") + " " + Convert.ToDateTime(recordDT.Rows[recordDT.Rows.Count - 1]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat));
                }
                else
                {
                    //判断是不是最后一页打印 这样方便越界
                    //如何判断 集合中的记录条数和每行打印的记录数量(每页打印的记录)  从 （数据集合的记录数 - 每页打印的记录数） ~ （数据集合的记录数 - 每页打印的记录数 + 条数）
                    if ((pageNumber - 2) * perPageNumber + perPageNumber - 1 >= recordDT.Rows.Count)
                    {
                        //最后一页表格头打印
                        allHeadStr.Append(LanroVel.T._("从") + " " + Convert.ToDateTime(recordDT.Rows[(pageNumber - 2) * perPageNumber]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat) + " " + LanroVel.T._("至") + " " + Convert.ToDateTime(recordDT.Rows[recordDT.Rows.Count - 1]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat));
                    }
                    else
                    {

                        //除了最后一页表格头打印
                        allHeadStr.Append(LanroVel.T._("从") + " " + Convert.ToDateTime(recordDT.Rows[(pageNumber - 2) * perPageNumber]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat) + " " + LanroVel.T._("至") + " " + Convert.ToDateTime(recordDT.Rows[(pageNumber - 2) * perPageNumber + perPageNumber - 1]["Time"]).ToString(LanroVel.Consts.Default.DateTimeFormat));
                    }
                }

                return allHeadStr.ToString();
            }
            catch (Exception e)
            {
                // A single space rather than an empty string, so the header phrase still has text.
                return " ";
            }
        }
    }
}
