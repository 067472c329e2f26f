/*
 * Builds UseCaseStep objects for tests in three states: empty, filled with random values and
 * unsaved, and saved.
 */
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    public class TestUtilsUseCaseStep
    {
        /// <summary>
        /// Saves the valid step from the helper below, so each call also saves a new parent use
        /// case.
        /// </summary>
        public static UseCaseStep CreateSavedUseCaseStep()
        {
            UseCaseStep useCaseStep = CreateUnsavedValidUseCaseStep();
            useCaseStep.Save();
            return useCaseStep;
        }

        public static UseCaseStep CreateUnsavedValidUseCaseStep()
        {
            UseCaseStep useCaseStep = new UseCaseStep();
            // Every call creates and saves a new UseCase so the step has a parent to refer to.
            useCaseStep.UseCaseID = TestUtilsUseCase.CreateSavedUseCase().UseCaseID;
            useCaseStep.StepNumber = TestUtils.GetRandomInt();
            useCaseStep.StepDescription = TestUtils.GetRandomString();
            useCaseStep.UserLastUpdated = TestUtils.GetRandomString();
            useCaseStep.DateTimeLastUpdated = TestUtils.GetRandomDate();
            return useCaseStep;
        }

        public static UseCaseStep CreateUnsavedDefaultUseCaseStep()
        {
            UseCaseStep useCaseStep = new UseCaseStep();
            return useCaseStep;
        }
    }
}
