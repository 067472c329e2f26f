using UseCaseManager.BO;
using UseCaseManager.Test.BO;

namespace UseCaseManager.Test.Logic
{
    /// <summary>
    /// Builds a saved project with two packages, three use cases of two steps each, and a release whose two
    /// drops hold the use cases (one in the first drop, two in the second).
    /// </summary>
    public class TestUtilsProjectWithUseCases
    {
        public static Project CreateSavedProject()
        {
            Project project = TestUtilsProject.CreateUnsavedValidProject();
            Release release = TestUtilsRelease.CreateUnsavedValidRelease();
            project.Releases.Add(release);
            Drop drop1 = TestUtilsDrop.CreateUnsavedValidDrop();
            Drop drop2 = TestUtilsDrop.CreateUnsavedValidDrop();
            release.Drops.Add(drop1);
            release.Drops.Add(drop2);
            Package package1 = TestUtilsPackage.CreateUnsavedValidPackage();
            Package package2 = TestUtilsPackage.CreateUnsavedValidPackage();
            project.Packages.Add(package1);
            project.Packages.Add(package2);
            AddUseCase(package1, drop1);
            AddUseCase(package1, drop2);
            AddUseCase(package2, drop2);
            project.Save();
            return project;
        }

        private static void AddUseCase(Package package, Drop drop)
        {
            UseCase useCase = TestUtilsUseCase.CreateUnsavedValidUseCase(drop);
            package.UseCases.Add(useCase);
            for (int i = 1; i <= 2; i++)
            {
                UseCaseStep step = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
                step.StepNumber = i;
                useCase.UseCaseSteps.Add(step);
            }
        }
    }
}
