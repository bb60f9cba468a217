/*
 * Checks GlobalConst's model lists with the same comma-wrapped containment test that the example
 * uses. The job tests probe single models against each list. The list-rule tests check whole-name
 * matching and the leading and trailing comma that every string field must carry. Lookup supplies
 * the test, and uses reflection to supply every public static string field. The assembly attribute
 * runs tests one at a time because J8 changes a shared static field and then restores it.
 */
using System.Linq;
using System.Reflection;
using BRITETO.Printer;
using Xunit;

// J8 assigns a static field for a moment; no other test may read the class meanwhile.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRITETO.Printer.Tests
{
    static class Lookup
    {
        // The comma-wrapped containment test that the class's comments describe.
        public static bool Has(string list, string model)
        {
            return list.Contains("," + model + ",");
        }

        /// <summary>
        /// Reflection finds every public static string field, so a newly added list is covered by
        /// the null and comma checks without editing the tests; fields of other types are filtered
        /// out.
        /// </summary>
        public static FieldInfo[] StringFields()
        {
            return typeof(GlobalConst).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(string)).ToArray();
        }
    }

    public class GlobalConstJobTests
    {
        /// <summary>
        /// Splits each part on commas and drops the empty pieces that leading, trailing or doubled
        /// commas produce, so only real names are looked up, with each name as the failure message;
        /// for example ",SATMR2,HKA57," yields SATMR2 and HKA57.
        /// </summary>
        static void AssertHoldsAll(string whole, params string[] parts)
        {
            foreach (string part in parts)
                foreach (string name in part.Split(',').Where(n => n.Length > 0))
                    Assert.True(Lookup.Has(whole, name), name);
        }

        [Fact]
        public void J1_Catalogue_HoldsListedModelsOnly()
        {
            Assert.True(Lookup.Has(GlobalConst.AllPrinter, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.AllPrinter, "TP80BE"));
            // An unlisted name must give false, showing that the check does not pass for every
            // input.
            Assert.False(Lookup.Has(GlobalConst.AllPrinter, "NO-SUCH-PRINTER"));
        }

        [Fact]
        public void J2_HardwareTraits_AnswerPerModel()
        {
            Assert.True(Lookup.Has(GlobalConst.Use58mm, "HD58"));
            Assert.False(Lookup.Has(GlobalConst.HaveCuter, "HD58"));
            Assert.False(Lookup.Has(GlobalConst.Use58mm, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.HaveCuter, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.HaveRibbon, "JT888"));
            Assert.False(Lookup.Has(GlobalConst.HaveRibbon, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.DPI300, "KM-118HD"));
            Assert.False(Lookup.Has(GlobalConst.DPI300, "KM-118"));
        }

        [Fact]
        public void J3_CommandSetAndProtocol_PutModelInItsSetOnly()
        {
            string[] sets = { GlobalConst.ESC_PrinterList, GlobalConst.TSPL_PrinterList, GlobalConst.CPCL_PrinterList, GlobalConst.ZPL_PrinterList };
            string[] bySet = { "TP806", "DL-886A", "HM-A300", "KM-1100" };
            string[] protocols = { GlobalConst.IPS3, GlobalConst.IPS4, GlobalConst.IPS5, GlobalConst.IPS7, GlobalConst.IPS8 };
            string[] byProtocol = { "HD58", "N41", "KM-200", "HY3000", "HD2000" };
            // Each model in bySet belongs only to the set at the same index, so the nested loop
            // expects true on the diagonal and false elsewhere; for example, i=1, j=0 asserts that
            // DL-886A is not in the ESC list, so the arrays must keep matching length and order.
            for (int i = 0; i < sets.Length; i++)
                for (int j = 0; j < sets.Length; j++)
                    Assert.Equal(i == j, Lookup.Has(sets[j], bySet[i]));
            // The same diagonal check for the five protocol lists and their sample models.
            for (int i = 0; i < protocols.Length; i++)
                for (int j = 0; j < protocols.Length; j++)
                    Assert.Equal(i == j, Lookup.Has(protocols[j], byProtocol[i]));
        }

        [Fact]
        public void J4_ParameterSetting_PicksOneSettingsList()
        {
            Assert.True(Lookup.Has(GlobalConst.KM218BT_ParameterSetting, "KM-218BT"));
            Assert.False(Lookup.Has(GlobalConst.N41_ParameterSetting, "KM-218BT"));
            Assert.True(Lookup.Has(GlobalConst.KM118BT_ParameterSetting, "KM-118BT"));
            Assert.False(Lookup.Has(GlobalConst.LPG4_ParameterSetting, "KM-118BT"));
        }

        [Fact]
        public void J5_FirmwareDownload_PacketSizeAndDfuMode()
        {
            // Each model is tried against both packet-size lists, so a model listed in both would
            // fail.
            Assert.True(Lookup.Has(GlobalConst.OnePackegIs4096, "HT100"));
            Assert.False(Lookup.Has(GlobalConst.OnePackegIs1024, "HT100"));
            Assert.True(Lookup.Has(GlobalConst.OnePackegIs1024, "CB5V"));
            Assert.False(Lookup.Has(GlobalConst.OnePackegIs4096, "CB5V"));
            Assert.True(Lookup.Has(GlobalConst.DFUPacketSize512, "TP582"));
            Assert.False(Lookup.Has(GlobalConst.DFUPacketSize512, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.DFU_YModemUSB, "PM251"));
            Assert.True(Lookup.Has(GlobalConst.DFU_YModemCOM, "PM251"));
            Assert.False(Lookup.Has(GlobalConst.DFU_YModemUSB, "TP806"));
            Assert.False(Lookup.Has(GlobalConst.DFU_YModemCOM, "TP806"));
        }

        [Fact]
        public void J6_ButtonLists_OfferOrHideFeaturePerModel()
        {
            Assert.True(Lookup.Has(GlobalConst.IsbtnTempletManage, "KM-300BU"));
            Assert.False(Lookup.Has(GlobalConst.IsbtnTempletManage, "TP806"));
            Assert.True(Lookup.Has(GlobalConst.NIsbtnPrintText, "HLP106S-E"));
            Assert.False(Lookup.Has(GlobalConst.NIsbtnPrintText, "TP806"));
        }

        [Fact]
        public void J7_ListsBuiltFromOtherLists_HoldEveryPart()
        {
            // Each composite list must hold every name from the lists it is built from, plus the
            // literal extras; only inclusion is checked, so a composite may hold other names too.
            AssertHoldsAll(GlobalConst.LPT_Read_Support_Series, GlobalConst.TP_Serial, ",SATMR2,HKA57,");
            AssertHoldsAll(GlobalConst.NIsbtnFontDownload, GlobalConst.HTHD_Serial, ",PAT-120,LP58B,");
            AssertHoldsAll(GlobalConst.IsbtnParameterSetting, GlobalConst.TP80_ParameterSetting, GlobalConst.Deli_POS, GlobalConst.SM_S, ",TP80BE,");
            AssertHoldsAll(GlobalConst.CodepageSave, GlobalConst.AnQing, GlobalConst.SM_S, GlobalConst.Deli_POS, ",K144HS0,");
            AssertHoldsAll(GlobalConst.Isbtn2DCodeTest, GlobalConst.TP_Serial, GlobalConst.TP_Serial_No805L, ",K144HS0,");
            AssertHoldsAll(GlobalConst.NIsbtnHardwareInfo, GlobalConst.HLP106_Serial, ",PM251,HM-T300,");
            AssertHoldsAll(GlobalConst.IsbtnU, GlobalConst.LPQ_Serial, ",LPQ118,HY3000,");
            AssertHoldsAll(GlobalConst.TSC_GetJourney_Command, GlobalConst.HLP106_Serial, GlobalConst.LPQ_Serial);
            AssertHoldsAll(GlobalConst.TSC_GetVersion_Command, GlobalConst.HLP106_Serial, GlobalConst.LPQ_Serial, ",KM-300BU,KM-300S,");
            AssertHoldsAll(GlobalConst.DFU_Command, GlobalConst.TP_Serial, ",MPT-II,CB5V,");
            // Exact equality here, not inclusion: these two lists must be identical to their
            // sources.
            Assert.Equal(GlobalConst.Deli_POS, GlobalConst.NIsbtnDFU);
            Assert.Equal(GlobalConst.TP_Serial, GlobalConst.IsbtnFactorySetting);
            // Every public static string field must be non-null, because Has calls Contains on the
            // list and would throw on null instead of returning false.
            Assert.All(Lookup.StringFields(), f => Assert.NotNull(f.GetValue(null)));
        }

        [Fact]
        public void J8_ReplacedList_IsSeenWhileInitCopyKeepsOldValue()
        {
            // The old value is saved so that finally restores it even when an assertion fails, so
            // tests that run afterwards see the original list.
            string old = GlobalConst.Deli_POS;
            try
            {
                GlobalConst.Deli_POS = ",NEW-MODEL,";
                Assert.True(Lookup.Has(GlobalConst.Deli_POS, "NEW-MODEL"));
                Assert.False(Lookup.Has(GlobalConst.Deli_POS, "TP80B"));
                // NIsbtnDFU took Deli_POS's value when the class was initialized, so reassigning
                // Deli_POS afterwards does not reach it and it still equals the saved string.
                Assert.Equal(old, GlobalConst.NIsbtnDFU);
                Assert.False(Lookup.Has(GlobalConst.NIsbtnDFU, "NEW-MODEL"));
            }
            finally
            {
                GlobalConst.Deli_POS = old;
            }
        }
    }

    public class GlobalConstListRuleTests
    {
        [Fact]
        public void Name_IsFoundOnlyWhole()
        {
            Assert.True(Lookup.Has(GlobalConst.Font_Web, "TP80BE"));
            // TP80B is a prefix of the listed TP80BE; the commas around the probe prevent the
            // partial match that a bare Contains would report.
            Assert.False(Lookup.Has(GlobalConst.Font_Web, "TP80B"));
            Assert.True(Lookup.Has(GlobalConst.HLP106S_UE_ParameterSetting, "HLP106S-E"));
            Assert.False(Lookup.Has(GlobalConst.HLP106S_UE_ParameterSetting, "HLP106S"));
        }

        [Fact]
        public void EveryList_StartsAndEndsWithComma()
        {
            Assert.All(Lookup.StringFields(), f =>
            {
                string list = (string)f.GetValue(null);
                // Whole-name lookup depends on this: without the outer commas, the first or last
                // name of a list could never be found.
                Assert.True(list.StartsWith(",") && list.EndsWith(","), f.Name);
            });
        }

        [Fact]
        public void OneCommaList_HoldsNoModel()
        {
            // A list made of a single comma is the empty list: no probe ",X," fits inside it, so
            // Has returns false for every model.
            Assert.Equal(",", GlobalConst.HD_ParameterSetting);
            Assert.False(Lookup.Has(GlobalConst.HD_ParameterSetting, "HD2000"));
        }
    }
}
