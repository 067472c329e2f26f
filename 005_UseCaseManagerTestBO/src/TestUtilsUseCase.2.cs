using System;
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// Builds UseCase records for tests in three states: default, valid but unsaved, and saved.
    /// </summary>
    public class TestUtilsUseCase
    {
        public static UseCase CreateSavedUseCase()
        {
            UseCase useCase = CreateUnsavedValidUseCase();
            useCase.Save();
            return useCase;
        }

        public static UseCase CreateUnsavedValidUseCase()
        {
            UseCase useCase = new UseCase();
            // Creating and saving a package here means every valid use case also adds a package
            // row to the current data store.
            useCase.PackageID = TestUtilsPackage.CreateSavedPackage().PackageID;
            useCase.UseCaseNumber = TestUtils.GetRandomInt();
            useCase.UseCaseName = TestUtils.GetRandomString();
            useCase.Actors = TestUtils.GetRandomString();
            useCase.Description = TestUtils.GetRandomString();
            useCase.Assumptions = TestUtils.GetRandomString();
            useCase.PreConditions = TestUtils.GetRandomString();
            useCase.PostConditions = TestUtils.GetRandomString();
            useCase.Trigger = TestUtils.GetRandomString();
            // UserLastUpdated is typed as a date on UseCase, so it takes a random date here rather
            // than a string.
            useCase.UserLastUpdated = TestUtils.GetRandomDate();
            useCase.DateTimeLastUpdated = TestUtils.GetRandomDate();
            useCase.DropID = Guid.NewGuid();
            return useCase;
        }

        public static UseCase CreateUnsavedDefaultUseCase()
        {
            UseCase useCase = new UseCase();
            return useCase;
        }
    }
}
