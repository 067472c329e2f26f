/*
 * Builds Project objects for tests: one saved, one unsaved with random values in ProjectName and
 * Customer, and one left at its defaults.
 */
namespace UseCaseManager.Test.BO{
	public class TestUtilsProject{
		public static UseCaseManager.BO.Project CreateSavedProject()
		{
			UseCaseManager.BO.Project project = CreateUnsavedValidProject();
			// Save persists the project, so callers such as the Package tests can use its
			// ProjectID as a stored reference.
			project.Save();
			return project;
		}


		public static UseCaseManager.BO.Project CreateUnsavedValidProject()
		{
			UseCaseManager.BO.Project project = new UseCaseManager.BO.Project();
			project.ProjectName = TestUtils.GetRandomString();
			project.Customer = TestUtils.GetRandomString();
			return project;
		}

		public static UseCaseManager.BO.Project CreateUnsavedDefaultProject()
		{
			UseCaseManager.BO.Project project = new UseCaseManager.BO.Project();

			return project;
		}

    }
}
