/*
 * Tests how CriteriaDataset works out each kind of criteria over one region's data rows and how
 * query limits pass or reject a value. It also tests how CriteriaDatasetManager gives its
 * subscribers their own datasets and gathers the dictionary ids they need, and that RegionFill
 * raises its change event with the new dataset in place. Data and Criteria build the inputs from
 * plain integers. Each Evaluate call returns whether it could produce a value that meets the
 * limits and hands the value back through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using Xunit;

namespace PelvoZa.libSvOpenDistricts.Tests
{
    public class CriteriaTests
    {
        /// <summary>
        /// Arguments come in pairs of dictionary id and value, so Data(1, 500, 2, 9) gives two
        /// rows. An odd count reads past the end of the array at i + 1. All rows share region 7 and
        /// layer 0.
        /// </summary>
        private static List<RegionDataDTO> Data(params int[] dictionaryAndValue)
        {
            List<RegionDataDTO> data = new List<RegionDataDTO>();
            for (int i = 0; i < dictionaryAndValue.Length; i += 2)
            {
                RegionDataDTO item = new RegionDataDTO();
                item.regionID = 7;
                item.sourceLayerID = 0;
                item.dictionaryID = dictionaryAndValue[i];
                // The value is kept as text, as the DTO stores it, so evaluation must parse it;
                // see the "5.5" case below.
                item.dataValue = dictionaryAndValue[i + 1].ToString();
                data.Add(item);
            }
            return data;
        }

        private static CriteriaDatasetDTO Criteria(enumCriteriaType type, params int[] dictionaryIDs)
        {
            return new CriteriaDatasetDTO("test", type, dictionaryIDs.Select(id => new CriteriaDictionaryDTO(0, id, null)).ToList());
        }

        [Fact]
        public void TotalAndItsQueryLimits()
        {
            CriteriaDatasetDTO total = Criteria(enumCriteriaType.Total, 1);
            int value;
            // A Total uses its one dictionary id, so the row for id 2 is ignored and the value is
            // 500. Passing false skips the query limits.
            Assert.True(CriteriaDataset.EvaluateCriteria(Data(1, 500, 2, 9), total, false, out value));
            Assert.Equal(500, value);

            total.queryMin = 500;
            total.queryMax = 600;
            // With limits applied, both bounds are inclusive: 500 and 600 pass, while 499 and 601
            // fail.
            Assert.True(CriteriaDataset.EvaluateCriteria(Data(1, 500), total, true, out value));
            Assert.True(CriteriaDataset.EvaluateCriteria(Data(1, 600), total, true, out value));
            Assert.False(CriteriaDataset.EvaluateCriteria(Data(1, 601), total, true, out value));
            Assert.False(CriteriaDataset.EvaluateCriteria(Data(1, 499), total, true, out value));
        }

        [Fact]
        public void TotalDifference()
        {
            int value;
            // TotalDifference subtracts the second total from the first: 500 - 800 gives -300.
            Assert.True(CriteriaDataset.EvaluateIntCriteria(Data(1, 500, 2, 800), Criteria(enumCriteriaType.TotalDifference, 1, 2), false, out value));
            Assert.Equal(-300, value);
        }

        [Fact]
        public void TotalDifferenceRelativeMagnitude()
        {
            CriteriaDatasetDTO magnitude = Criteria(enumCriteriaType.TotalDifferenceRelativeMagnitude, 1, 2);
            int value;
            // The expected values mirror each other about 50: 0 and 100 when one side is zero, 50
            // for equal sides, 12 and 87 for swapped 10 and 40. They match 50·a/b when a ≤ b and
            // 100 − 50·b/a otherwise, truncated: 12.5 gives 12 and 87.5 gives 87.
            CriteriaDataset.EvaluateCriteria(Data(1, 0, 2, 10), magnitude, false, out value);
            Assert.Equal(0, value);
            CriteriaDataset.EvaluateCriteria(Data(1, 10, 2, 0), magnitude, false, out value);
            Assert.Equal(100, value);
            CriteriaDataset.EvaluateCriteria(Data(1, 10, 2, 10), magnitude, false, out value);
            Assert.Equal(50, value);
            CriteriaDataset.EvaluateCriteria(Data(1, 10, 2, 40), magnitude, false, out value);
            Assert.Equal(12, value);
            CriteriaDataset.EvaluateCriteria(Data(1, 40, 2, 10), magnitude, false, out value);
            Assert.Equal(87, value);
        }

        [Fact]
        public void PercentAsIntAndFloat()
        {
            CriteriaDatasetDTO percent = Criteria(enumCriteriaType.Percent, 1, 2);
            int value;
            float floatValue;
            // Percent is the first value over the second times 100. The int result truncates 33.33
            // to 33, while the float result keeps 33.333.
            Assert.True(CriteriaDataset.EvaluateCriteria(Data(1, 1, 2, 3), percent, false, out value));
            Assert.Equal(33, value);
            Assert.True(CriteriaDataset.EvaluateFloatCriteria(Data(1, 1, 2, 3), percent, false, out floatValue));
            Assert.Equal(100f / 3f, floatValue, 3);
            // A zero denominator gives 0 and still counts as a success.
            Assert.True(CriteriaDataset.EvaluateFloatCriteria(Data(1, 1, 2, 0), percent, false, out floatValue));
            Assert.Equal(0f, floatValue);

            percent.queryMin = 30;
            percent.queryMax = 33;
            // The float value 33.333 is checked against the limits without rounding, so it fails a
            // maximum of 33.
            Assert.False(CriteriaDataset.EvaluateFloatCriteria(Data(1, 1, 2, 3), percent, true, out floatValue));
            // EvaluateIntCriteria rejects Percent by throwing, but EvaluateCriteria above returned
            // an int for the same input.
            Assert.Throws<Exception>(() => CriteriaDataset.EvaluateIntCriteria(Data(1, 1, 2, 3), percent, false, out value));
        }

        [Fact]
        public void PercentDifference()
        {
            CriteriaDatasetDTO difference = Criteria(enumCriteriaType.PercentDifference, 1, 2, 3, 4);
            float value;
            // The two percents are 50/100 and 20/100, so the difference is 50 − 20 = 30.
            Assert.True(CriteriaDataset.EvaluateFloatCriteria(Data(1, 50, 2, 100, 3, 20, 4, 100), difference, false, out value));
            Assert.Equal(30f, value, 3);
            // Float evaluation of a Total throws, so each entry point accepts only some criteria
            // types.
            Assert.Throws<Exception>(() => CriteriaDataset.EvaluateFloatCriteria(Data(1, 5), Criteria(enumCriteriaType.Total, 1), false, out value));
        }

        [Fact]
        public void MissingOrNonIntegerDataFails()
        {
            int value;
            // Percent needs rows for two dictionary ids, and only one is present.
            Assert.False(CriteriaDataset.EvaluateCriteria(Data(1, 5), Criteria(enumCriteriaType.Percent, 1, 2), false, out value));
            List<RegionDataDTO> data = Data(1, 5);
            data[0].dataValue = "5.5";
            // A value that does not parse as an integer makes evaluation fail instead of rounding.
            Assert.False(CriteriaDataset.EvaluateCriteria(data, Criteria(enumCriteriaType.Total, 1), false, out value));
        }

        [Fact]
        public void QueryCriteriaMustAllBeMet()
        {
            CriteriaDatasetDTO shown = Criteria(enumCriteriaType.Total, 1);
            // shown is not flagged as a query criterion, so its max of 0 is ignored even though
            // its value is 10.
            shown.queryMax = 0;
            CriteriaDatasetDTO query = Criteria(enumCriteriaType.Total, 2);
            ObservableCollection<CriteriaDatasetDTO> dataset = new ObservableCollection<CriteriaDatasetDTO> { shown, query };
            Assert.True(CriteriaDataset.MeetsQueryCriteria(Data(1, 10, 2, 10), dataset));

            // Only datasets flagged isQueryCriteria are tested, and all of them must pass: a min
            // of 5 accepts 10 and rejects 4.
            query.isQueryCriteria = true;
            query.queryMin = 5;
            Assert.True(CriteriaDataset.MeetsQueryCriteria(Data(1, 10, 2, 10), dataset));
            Assert.False(CriteriaDataset.MeetsQueryCriteria(Data(1, 10, 2, 4), dataset));
        }

        [Fact]
        public void ManagerHandsEachSubscriberItsOwnDatasetAndAsksForWhatTheyShow()
        {
            List<string> names = CriteriaDatasetManager.GetDatasetNames();
            // The "Census Only" dataset is expected to hold exactly one dictionary, at layer 0.
            CriteriaDictionaryDTO population = CriteriaDatasetManager.GetCriteriaDataset("Census Only")[0].dictionaryList.Single();
            Assert.Equal(148077, population.dictionaryID);
            Assert.Equal(0, population.layerID);

            ObservableCollection<CriteriaDatasetDTO> fill = CriteriaDatasetManager.Subscribe(names[1], "TestFill");
            ObservableCollection<CriteriaDatasetDTO> label = CriteriaDatasetManager.Subscribe(names[1], "TestLabel");
            // Two subscribers to the same dataset name get separate copies, so a change made
            // through one does not reach the other.
            Assert.NotSame(fill[0], label[0]);
            // Subscribing alone activates nothing: no display index is chosen and no query flag is
            // set.
            Assert.Equal("", CriteriaDatasetManager.GetActiveDictionaryIDs().dictionaryIDList);

            // Active ids are the union of what each subscriber shows and what it queries, with
            // duplicates removed. The order is ignored, and layerIDList has one entry per id.
            CriteriaDatasetManager.UpdateSubscriberDisplayCriteriaIndex("TestFill", 0);
            label[1].isQueryCriteria = true;
            DataDictionaryIDList active = CriteriaDatasetManager.GetActiveDictionaryIDs();
            List<string> ids = active.dictionaryIDList.Split(',').ToList();
            Assert.Equal(fill[0].dictionaryList.Concat(label[1].dictionaryList).Select(d => d.dictionaryID.ToString()).Distinct().OrderBy(s => s), ids.OrderBy(s => s));
            Assert.Equal(ids.Count, active.layerIDList.Split(',').Length);

            // Subscribing again hands each subscriber a fresh copy, which returns the shared
            // manager to no active ids.
            CriteriaDatasetManager.Subscribe(names[1], "TestFill");
            CriteriaDatasetManager.Subscribe(names[1], "TestLabel");
            Assert.Equal("", CriteriaDatasetManager.GetActiveDictionaryIDs().dictionaryIDList);
        }

        [Fact]
        public void FillCriteriaChangeComesWithTheNewDataset()
        {
            // Reading TestShell first runs its static setup, so the library is wired before
            // RegionFill is built.
            Assert.NotNull(TestShell.censusGeometry);
            RegionFill fill = new RegionFill();
            List<ObservableCollection<CriteriaDatasetDTO>> seen = new List<ObservableCollection<CriteriaDatasetDTO>>();
            // The handler records the list as it stands at each event. The check below requires
            // every recorded list to be the final one, so the event fires only after
            // datasetCriteriaList has been replaced.
            fill.RegionFillCriteriaChanged += delegate { seen.Add(fill.datasetCriteriaList); };

            fill.LoadCriteriaDataset(CriteriaDatasetManager.GetDatasetNames()[1]);

            Assert.NotEmpty(seen);
            Assert.All(seen, list => Assert.Same(fill.datasetCriteriaList, list));
        }
    }
}
