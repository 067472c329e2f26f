/*
 * Renders a one-line StringTemplate that puts the project's name in place of $ProjectName$ and
 * returns the resulting text.
 */
using Antlr.StringTemplate;
using UseCaseManager.BO;


namespace UseCaseManager.Logic
{
    public static class CreateTemplate
    {
        public static string CreateTemplateProjectUseCases(Project project)
        {
            StringTemplate sampleTemplate = new StringTemplate("Project Name: $ProjectName$");
            sampleTemplate.SetAttribute("ProjectName", project.ProjectName);
            return sampleTemplate.ToString();
        }

    }
}
