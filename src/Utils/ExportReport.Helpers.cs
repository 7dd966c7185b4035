/*
 * Formats report cell values and sizes the report: alarm descriptions are cut to three characters,
 * timestamps become either a full date or a time, and the longest record table sets the row count.
 */
using LanroVel.Consts;
using LanroVel.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanroVel.Utils
{
    partial class ExportReport
    {
        /// <summary>
        /// Keeps at most the first three characters, so "ABCDE" becomes "ABC" and "AB" stays as is.
        /// </summary>
        private static String alarmDescFormate(String Str)
        {
            String result = string.Empty;
            if (Str.Length > 3)
            {
                result = Str.Substring(0, 3);
            }
            else
            {
                result = Str;
            }
            return result;
        }

        /// <summary>
        /// Row 0 always shows the full date; later rows show only the time when they fall on the
        /// same calendar day as previousTime.
        /// </summary>
        private String cellTimeFormate(String immediateTime,int number,String previousTime)
        {
            String result = null;
            
            try
            {
                DateTime recordTime = Convert.ToDateTime(immediateTime);  
                if(number == 0)
                {
                    result = recordTime.ToString(Default.DateType);
                    return result;
                }
                DateTime previousdT = Convert.ToDateTime(previousTime);
                
                // The whole date is compared, so records on another day, month or year show the
                // date.
                DateTime day = previousdT.Date;
                if (recordTime.Date != day)
                {
                    result = recordTime.ToString(Default.DateType);
                }
                else
                {
                    result = recordTime.ToString(Default.TimeType);
                }
                
            }
            catch (System.Exception)
            {
                // A time that fails to convert, in either argument, gives a blank cell instead of
                // an exception.
                result = " ";
            }
            
            return result;
        }

        

        /// <summary>
        /// Gives the largest RecordDT row count among the entries, or 0 when the list is empty.
        /// </summary>
        public int MultipleRecordMaxRows(List<Parameters> DL)
        {
            int maxrows = 0;

            if (DL.Count > 0)
            {
                for (int index = 0; index < DL.Count; index++)
                {
                    if (maxrows < DL[index].RecordDT.Rows.Count)
                    {
                        maxrows = DL[index].RecordDT.Rows.Count;
                    }
                }
            }

            return maxrows;
        }


    }

}
