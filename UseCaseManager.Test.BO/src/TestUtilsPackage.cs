using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// This is a utility class that creates test objects for use in unit tests for 
    /// the <see cref="Package"/> class
    /// </summary>
    public class TestUtilsPackage
    {

        public static Package CreateSavedPackage()
        {
            Package package = CreateUnsavedValidPackage();
            package.Save();
            return package;
        }

        public static Package CreateUnsavedValidPackage()
        {
            Package package = new Package();
            package.PackageName = (string) TestUtils.GetRandomString();
            package.PackageNumber = TestUtils.GetRandomString();
            package.ProjectID = TestUtilsProject.CreateSavedProject().ProjectID;
            return package;
        }

        public static Package CreateUnsavedDefaultPackage()
        {
            Package package = new Package();
            return package;
        }

    }
}
