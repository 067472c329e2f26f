/*
 * Builds UseCase objects for tests, saved or unsaved. Each valid use case gets random text and
 * numbers, is attached to a newly saved package, optionally takes a drop's DropID, and is
 * baselined before it is returned. The saved forms call the unsaved builder and then Save.
 */
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// This is a utility class that creates test objects for use in unit tests for 
    /// the <see cref="UseCase"/> class
    /// </summary>
    public class TestUtilsUseCase
    {

        public static UseCase CreateSavedUseCase()
        {
            return CreateSavedUseCase(null);
        }

        public static UseCase CreateSavedUseCase(Drop drop)
        {
            UseCase useCase = CreateUnsavedValidUseCase(drop);
            useCase.Save();
            return useCase;
        }

        public static UseCase CreateUnsavedValidUseCase()
        {
            return CreateUnsavedValidUseCase(null);
        }

        public static UseCase CreateUnsavedValidUseCase(Drop drop)
        {
            // The points default to a random value between 0 and 50.
            return CreateUnsavedValidUseCase(drop, TestUtils.GetRandomInt(0,50));
        }

        public static UseCase CreateUnsavedDefaultUseCase()
        {
            UseCase useCase = new UseCase();
            return useCase;
        }

        public static UseCase CreateUnsavedValidUseCase(Drop drop, int? pointsAssigned)
        {
            UseCase useCase = new UseCase();
			// Each call saves a new package, and TestUtilsPackage also saves a new project for it.
			// So one use case writes two other objects before it is saved itself.
			useCase.PackageID = TestUtilsPackage.CreateSavedPackage().PackageID;
            useCase.UseCaseNumber = TestUtils.GetRandomInt();
            useCase.UseCaseName = (string) TestUtils.GetRandomString();
            useCase.Actors = (string) TestUtils.GetRandomString();
            useCase.Description = (string) TestUtils.GetRandomString();
            useCase.Assumptions = (string) TestUtils.GetRandomString();
            useCase.PreConditions = (string)TestUtils.GetRandomString();
            useCase.PostConditions = (string) TestUtils.GetRandomString();
            useCase.Trigger = (string) TestUtils.GetRandomString();
            useCase.UserLastUpdated = TestUtils.GetRandomString();
            useCase.DateTimeLastUpdated = TestUtils.GetRandomDate();
            // A null value is accepted here and stored as no points.
            useCase.PointsAssigned = pointsAssigned;
            if (drop != null)
                useCase.DropID = drop.DropID;
            // The baseline is taken last, after the points are set, so it is based on
            // pointsAssigned.
            useCase.SetBaseline();
			return useCase;
        }

        public static UseCase CreateSavedUseCase(Drop drop, int? pointsAssigned)
        {
            UseCase useCase = CreateUnsavedValidUseCase(drop, pointsAssigned);
            useCase.Save();
            return useCase;
        }

    }
}
