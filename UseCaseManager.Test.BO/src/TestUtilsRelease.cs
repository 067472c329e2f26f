/*
 * Builds Release objects for tests, either unsaved or saved, with chosen or random work dates,
 * plus releases with drops of use cases made through TestUtilsDrop. The overloads without dates
 * pass two independent random dates to the overloads that take dates, which set every field
 * themselves. The multi-drop builders give their drops fixed names and end dates, so tests can
 * check how drops are ordered by name or by end date.
 */
namespace UseCaseManager.Test.BO
{
//This utility file will not be regenerated
    using System;

    public class TestUtilsRelease
    {
        public static UseCaseManager.BO.Release CreateSavedRelease()
		{
            UseCaseManager.BO.Release release = CreateUnsavedValidRelease();
			release.Save();
			return release;
		}

        public static UseCaseManager.BO.Release CreateSavedRelease(DateTime startWorkDate, DateTime endWorkDate)
        {
            UseCaseManager.BO.Release release = CreateUnsavedValidRelease(startWorkDate, endWorkDate);
            release.Save();
            return release;
        }


        public static UseCaseManager.BO.Release CreateUnsavedValidRelease()
        {
            // The two random dates are drawn independently, so the start date may fall after the
            // end date.
            return CreateUnsavedValidRelease(TestUtils.GetRandomDate(), TestUtils.GetRandomDate());
        }

        public static UseCaseManager.BO.Release CreateUnsavedValidRelease(DateTime startWorkDate, DateTime endWorkDate)
        {
            UseCaseManager.BO.Release release = new UseCaseManager.BO.Release();
            release.StartWorkDate = startWorkDate;
            // ProjectID is a new random Guid, not the ID of a saved Project.
            release.ProjectID = Guid.NewGuid();
            release.EndWorkDate = endWorkDate;
            release.ReleaseName = TestUtils.GetRandomString();
            return release;
        }

        public static UseCaseManager.BO.Release CreateUnsavedDefaultRelease()
        {
			UseCaseManager.BO.Release release = new UseCaseManager.BO.Release();

			return release;
        }

        /// <summary>
        /// The first drop holds 3 use cases and the second holds 2; the use-case counts from the
        /// helper are ignored.
        /// </summary>
        public static UseCaseManager.BO.Release CreateRelease2Drops_FirstDrop_3UseCases_SecondDrop_2UseCases(out UseCaseManager.BO.Drop drop, out UseCaseManager.BO.Drop drop2)
        {
            UseCaseManager.BO.Release release = TestUtilsRelease.CreateSavedRelease();
            int useCaseCount;
            drop = TestUtilsDrop.CreateSavedDrop_WUseCases(release, 3, out useCaseCount);
            int secondUseCaseCount;
            drop2 = TestUtilsDrop.CreateSavedDrop_WUseCases(release, 2, out secondUseCaseCount);
            drop.Name = "Drop Name";
            // "aaDrop Name" sorts before "Drop Name", so by name the second drop comes first, the
            // reverse of the order in which the drops were created.
            drop2.Name = "aaDrop Name";
            // The drops are saved again after renaming so that the stored names match; the release
            // is saved last.
            drop.Save();
            drop2.Save();
            release.Save();
            return release;
        }

        public static UseCaseManager.BO.Release CreateUnsavedRelease2DropsOrderdByEndDate(out UseCaseManager.BO.Drop drop, out UseCaseManager.BO.Drop drop2)
        {
            UseCaseManager.BO.Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            drop = TestUtilsDrop.CreateUnsavedDrop_WUseCases(3);
            drop2 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(5);
            drop.Name = "Drop Name";
            // The first drop ends in 1 day and the second in 8, so ordering by end date puts the
            // first drop first, while ordering by name puts it second.
            drop.EndDate = DateTime.Now.AddDays(1);
            drop2.Name = "aaDrop Name";
            drop2.EndDate = DateTime.Now.AddDays(8);
            release.Drops.Add(drop);
            release.Drops.Add(drop2);
            return release;
        }

        /// <summary>
        /// Builds an unsaved release whose drops hold 3, 5 and 9 use cases and end 1, 8 and 15 days
        /// from now, added to the release in end-date order.
        /// </summary>
        public static UseCaseManager.BO.Release CreateUnsavedRelease3DropsOrderdByEndDate(
            out UseCaseManager.BO.Drop drop1, out UseCaseManager.BO.Drop drop2, out UseCaseManager.BO.Drop drop3)
        {
            UseCaseManager.BO.Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            drop1 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(3);
            drop2 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(5);
            drop3 = TestUtilsDrop.CreateUnsavedDrop_WUseCases(9);
            drop1.Name = "Drop Name";
            drop1.EndDate = DateTime.Now.AddDays(1);
            drop2.Name = "aaDrop Name";
            drop2.EndDate = DateTime.Now.AddDays(8);
            // EndDate is nullable; drop2's was set just above, so Value is present, and drop3 ends
            // 7 days after drop2, at 15 days. drop3 gets no name here.
            drop3.EndDate = drop2.EndDate.Value.AddDays(7);

            release.Drops.Add(drop1);
            release.Drops.Add(drop2);
            release.Drops.Add(drop3);

            return release;
        }

 
    }
}
