/*
 * Runs the three document-writing steps on a saved sample project, then checks two things: the
 * requirements file equals the template text with its UseCases bookmark replaced by the
 * intermediate .doc text, and it contains every use case name and step description.
 */
using System;
using System.IO;
using NUnit.Framework;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using UseCaseManager.Test.BO;

namespace UseCaseManager.Test.Logic
{
    [TestFixture]
    public class TestWriteDocuments : TestBase
    {
        [Test]
        public void Test_RequirementsDocumentHoldsTheTemplateWithTheUseCasesAtTheBookmark()
        {
            Project project = TestUtilsProjectWithUseCases.CreateSavedProject();
            // The Templates folder sits beside the test assembly; CodeBase is a URI, and LocalPath
            // turns it into a file path.
            string templates = Path.Combine(Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath), "Templates");
            string template = Path.Combine(templates, "RequirementsDocumentTemplate.docx");
            string name = project.ProjectName;

            // The three steps of the Projects screen's Generate Document.
            WriteDocuments.WriteToXmlFile(project, name + ".xml");
            WriteDocuments.WriteProjectToWordDocument(name + ".xml", Path.Combine(templates, "TemplateStepBugFixed.xsl"), name + ".doc");
            WriteDocuments.WriteRequirementsToWordDocument(name + ".doc", template, name + "Requirements.doc", "UseCases");

            string requirements = File.ReadAllText(name + "Requirements.doc");
            // This is an exact comparison: the whole output must be the template with the literal
            // "[bookmark:UseCases]" swapped for the complete project document.
            Assert.AreEqual(File.ReadAllText(template).Replace("[bookmark:UseCases]", File.ReadAllText(name + ".doc")), requirements);
            foreach (UseCase useCase in project.AllUseCases)
            {
                StringAssert.Contains(useCase.UseCaseName, requirements);
                foreach (UseCaseStep step in useCase.UseCaseSteps)
                {
                    StringAssert.Contains(step.StepDescription, requirements);
                }
            }
        }
    }
}
