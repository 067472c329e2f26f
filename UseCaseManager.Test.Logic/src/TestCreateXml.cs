/*
 * Tests CreateXml's export of business objects to XML. The fixture setup and the per-test setup
 * reset shared state through TestUtils before each test builds its data with the test utility
 * classes.
 */
using System.Xml;
using Habanero.BO;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;

namespace UseCaseManager.Test.Logic
{
    [TestFixture]
    public class TestCreateXml
    {
        /// <summary>
        /// Run once for setup
        /// </summary>
        [TestFixtureSetUp]
        public virtual void TestFixtureSetup()
        {
            TestUtils.TestFixtureSetup();
        }

        /// <summary>
        /// Run before every test
        /// </summary>
        [SetUp]
        public virtual void SetupTest()
        {
            TestUtils.TestSetup();
        }

        [Test]
        public void Test_CreatesValidProjectUsesCasesXml()
        {
            Project project = TestUtilsProject.CreateSavedProject();
            Package package = TestUtilsPackage.CreateUnsavedValidPackage();
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase();
            UseCaseStep step = TestUtilsUseCaseStep.CreateUnsavedValidUseCaseStep();
            useCase.UseCaseSteps.Add(step);
            useCase.Save();
            package.UseCases.Add(useCase);

            project.Packages.Add(package);
            project.Save();

            // These counts confirm that the project, package, use case and step are each linked to
            // exactly one child before the export runs.
            Assert.AreEqual(1, project.Packages.Count);
            Assert.AreEqual(1, package.UseCases.Count);
            Assert.AreEqual(1, useCase.UseCaseSteps.Count);

            // No output is checked; the test passes as long as the export does not throw.
            CreateXml.ProjectUseCases(project);
        }

        [Test]
        public void Test_WritingFile_WritesOneXmlDocument()
        {
            UseCase useCase = TestUtilsUseCase.CreateSavedUseCase(TestUtilsDrop.CreateSavedDrop());

            // WritingFile takes no arguments, so the use case created above can reach BOs.xml only
            // through data the method loads itself.
            CreateXml.WritingFile();

            XmlDocument document = new XmlDocument();
            // Load throws unless the file is a single well-formed XML document.
            document.Load("BOs.xml");
            StringAssert.Contains(useCase.UseCaseName, document.InnerXml);
        }
    }
}
