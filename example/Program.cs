/*
 * Reports, for each model name given as an argument, whether GlobalConst's catalogue, 58mm, cutter
 * and command-set lists contain it, printing one line per model; with no arguments it prints
 * nothing.
 */
using System;
using System.Collections.Generic;
using BRITETO.Printer;

namespace Example
{
    /// <summary>
    /// For each model named on the command line, prints what the GlobalConst lists say of it,
    /// using the comma-wrapped containment test.
    /// </summary>
    public class Program
    {
        static bool Has(string list, string model)
        {
            // Wrapping the name in commas means only a whole entry matches: in a list that starts
            // and ends with a comma, "TP80B" cannot match inside ",TP80BE,".
            return list.Contains("," + model + ",");
        }

        public static void Main(string[] args)
        {
            foreach (string model in args)
            {
                // A model may appear in several command-set lists, so every match is collected;
                // when there are none, the line shows "none".
                List<string> sets = new List<string>();
                if (Has(GlobalConst.ESC_PrinterList, model)) sets.Add("ESC");
                if (Has(GlobalConst.TSPL_PrinterList, model)) sets.Add("TSPL");
                if (Has(GlobalConst.CPCL_PrinterList, model)) sets.Add("CPCL");
                if (Has(GlobalConst.ZPL_PrinterList, model)) sets.Add("ZPL");
                Console.WriteLine("{0}: known={1} 58mm={2} cutter={3} commands={4}",
                    model,
                    Has(GlobalConst.AllPrinter, model),
                    Has(GlobalConst.Use58mm, model),
                    Has(GlobalConst.HaveCuter, model),
                    sets.Count == 0 ? "none" : string.Join(",", sets));
            }
        }
    }
}
