/*
 * Checks that the burn-down chart control's single Chart holds, in its first three series and in
 * order, the current project's assigned, baseline and completed plot points. Y values are compared
 * as doubles and X values as OLE automation dates; each test starts on a fresh in-memory store
 * with the Windows control factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Habanero.UI.Base;
using Habanero.UI.Win;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;
using UseCaseManager.UI;

namespace UseCaseManager.Test.UI
{
    [TestFixture]
    public class TestBurnDownChartControl
    {
        [TestFixtureSetUp]
        public void SetupTestFixture()
        {
            TestUtils.TestFixtureSetup();
        }

        [SetUp]
        public void TestSetup()
        {
            TestUtils.TestSetup();
            GlobalUIRegistry.ControlFactory = new ControlFactoryWin();
        }

        [Test]
        public void Test_Chart_SeriesCarryTheProjectsPlotPoints()
        {
            //---------------Set up test pack-------------------
            Project project = TestUtilsProject.CreateSavedProject();
            // The release runs from a week ago to 13 days ahead, and CreateDrops splits it into
            // drops, of which the test expects three.
            Release release = TestUtilsRelease.CreateUnsavedValidRelease(DateTime.Today.AddDays(-7), DateTime.Today.AddDays(13));
            release.ProjectID = project.ProjectID;
            release.CreateDrops();
            foreach (Drop drop in release.Drops)
            {
                TestUtilsUseCase.CreateSavedUseCase(drop, 10);
            }
            // The baseline is taken before the first drop's first use case is marked completed in
            // that drop.
            project.SetBaseline();
            project.Save();
            release.Drops[0].UseCases[0].CompletedInDropID = release.Drops[0].DropID;
            release.Drops[0].UseCases[0].Save();
            // The control is built with no project argument, so the current project is set before
            // it is constructed.
            UseCaseManagerRegistry.CurrentProject = project;
            //---------------Execute Test ----------------------
            Chart chart = new BurnDownChartControl().Controls.OfType<Chart>().Single();
            //---------------Test Result -----------------------
            Assert.AreEqual(3, release.Drops.Count);
            List<DataItem>[] expected = { project.PlotPointsAssigned(), project.PlotPointsBaseline(), project.PlotPointsCompleted() };
            for (int i = 0; i < 3; i++)
            {
                // XValues and YValues are internal lists of the Chart assembly, open to this test
                // assembly through its InternalsVisibleTo; series i must match expected[i] point
                // for point.
                CollectionAssert.AreEqual(expected[i].Select(item => (double) item.Value).ToList(), chart.Series[i].Points.YValues);
                CollectionAssert.AreEqual(expected[i].Select(item => item.Date.ToOADate()).ToList(), chart.Series[i].Points.XValues);
            }
        }
    }
}
