/*
 * Shows every project in an editable grid and keeps UseCaseManagerRegistry.CurrentProject in step
 * with the selected row, which other controls read. Two extra buttons act on the selected project.
 * Set Baseline asks for confirmation only when PointsBaseline is already non-zero, then sets the
 * baseline, saves and reports. Generate Document writes the project to an XML file, turns it into
 * a .doc with an XSL template, and reformats that into a requirements .doc with a .docx template,
 * both templates taken from a Templates folder under the startup path. It then opens the result.
 */
using System;
using System.IO;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;

namespace UseCaseManager.UI
{
    /// <summary>
    /// Editable grid of projects with buttons to set a baseline and generate the project document. 
    /// </summary>
    public class ProjectsGridControl : UserControlWin, IFormControl
    {
        /// <summary>
        /// Assigned only in the constructor. It is exposed so other code can reach the inner grid
        /// and its selection.
        /// </summary>
        public IEditableGridControl projectGridControl { get; private set; }
        private readonly IControlFactory _controlFactory;
        /// <summary>
        /// These hold the buttons returned by AddButton, so callers can reach them after
        /// construction.
        /// </summary>
        public IButton SetBaseline;
        public IButton GenerateProjectDocument;

        public ProjectsGridControl(IControlFactory controlFactory)
        {
            _controlFactory = controlFactory;
            projectGridControl = _controlFactory.CreateEditableGridControl();

            // The grid is initialised from the "default" UI definition before its collection is
            // bound, and every project is loaded with empty criteria and order.
            projectGridControl.Initialise(ClassDef.Get<Project>(), "default");
            BusinessObjectCollection<Project> proColl = Broker.GetBusinessObjectCollection<Project>("", "");
            projectGridControl.BusinessObjectCollection = proColl;
            // Other controls read the current project from the registry, so it is set from the
            // grid's initial selection (null if nothing is selected) and from each project selected
            // after that.
            UseCaseManagerRegistry.CurrentProject = (Project) projectGridControl.SelectedBusinessObject;
            // A selection that yields no project leaves the registry holding the last project
            // chosen rather than clearing it.
            projectGridControl.Grid.BusinessObjectSelected += delegate
                {
                    Project project = projectGridControl.SelectedBusinessObject as Project;
                    if (project != null) UseCaseManagerRegistry.CurrentProject = project;
                };
            projectGridControl.FilterControl.Visible = false;

            // The '&' in each caption makes the letter after it the button's keyboard access key,
            // for example Alt+B for Set Baseline.
            SetBaseline = projectGridControl.Buttons.AddButton("SetBaseline", "Set &Baseline",
                                                               ClickHandlerSetBaseline);
            GenerateProjectDocument = projectGridControl.Buttons.AddButton("GenerateProjectDocument", "&Generate Document",
                                                                           ClickHandlerGenerateProjectDocument);

            BorderLayoutManager layoutManager = _controlFactory.CreateBorderLayoutManager(this);

            layoutManager.AddControl(projectGridControl, BorderLayoutManager.Position.Main);

            projectGridControl.Buttons.SetDefaultButton("Save");
        }

        /// <summary>
        /// A PointsBaseline of 0 is taken to mean no baseline exists, so it is set without asking.
        /// For example, a project showing 0 baseline points is set at once, while one showing 120
        /// first brings up an OK/Cancel prompt.
        /// </summary>
        private void ClickHandlerSetBaseline(object sender, EventArgs e)
        {
            // Both handlers use the selected row, so they do nothing when no project is selected.
            Project currentProject = (Project) projectGridControl.SelectedBusinessObject;
            if (currentProject == null) return;
            if (currentProject.PointsBaseline == 0)
            {
                SetBaselineAndNotify(currentProject);
            }
            else
            {
                // Only OK goes on. Cancel leaves the existing baseline and saves nothing.
                if (GlobalUIRegistry.ControlFactory.ShowMessageBox("Overwrite previous baseline?", "Set Baseline",
                                                               MessageBoxButtons.OKCancel,
                                                               MessageBoxIcon.None) == DialogResult.OK)
                {
                    SetBaselineAndNotify(currentProject);
                }
            }
        }
        /// <summary>
        /// Static and shared by both branches of the click handler, so the set, save and message
        /// happen in the same order either way.
        /// </summary>
        private static void SetBaselineAndNotify(Project project)
        {
            project.SetBaseline();
            // The message appears once Save has run, so a failed save is not reported as set.
            project.Save();
            GlobalUIRegistry.ControlFactory.ShowMessageBox("Baseline is now set.", "Set Baseline",
                                                               MessageBoxButtons.OK,
                                                               MessageBoxIcon.None);
        }

        /// <summary>
        /// The steps run in sequence, and each later step reads the file written by the one before
        /// it, so the order cannot change.
        /// </summary>
        private void ClickHandlerGenerateProjectDocument(object sender, EventArgs e)
        {
            Project currentProject = (Project)projectGridControl.SelectedBusinessObject;
            if (currentProject == null) return;
            foreach (Package package in currentProject.Packages)
            {
                foreach (UseCase useCase in package.UseCases)
                {
                    foreach (UseCaseStep useCaseStep in useCase.UseCaseSteps)
                    {
                        
                    }
                }
            }

            // The output names come from the project name and are relative paths, so the files
            // land in the process's current directory. For a project named Alpha: Alpha.xml,
            // Alpha.doc, then AlphaRequirements.doc.
            string projectName = currentProject.ProjectName;
            string projectFileName = projectName + ".xml";
            // The XML must be on disk first, because the next step takes its file name rather than
            // the project object.
            WriteDocuments.WriteToXmlFile(currentProject, projectFileName);

            //Create Requirements document
            string requirementsTemplateFile = "TemplateStepBugFixed.xsl";
            // The template path is absolute under the application's startup folder, so finding it
            // does not depend on the current directory, unlike the output files.
            string requirementsStyleSheetFileName = Path.Combine(System.Windows.Forms.Application.StartupPath, Path.Combine("Templates", requirementsTemplateFile));
            string requirementsWordFileName = projectName + ".doc";
            // Applies the XSL template to the XML file to produce the intermediate .doc named
            // after the project.
            WriteDocuments.WriteProjectToWordDocument(projectFileName, requirementsStyleSheetFileName, requirementsWordFileName);

            //Reformat Requirements document
            string formatTemplate = Path.Combine(System.Windows.Forms.Application.StartupPath, Path.Combine("Templates", "RequirementsDocumentTemplate.docx"));
            string outputDocument = projectName + "Requirements.doc";
            // Reads the intermediate .doc from the previous step and writes the final requirements
            // document with the .docx formatting template.
            WriteDocuments.WriteRequirementsToWordDocument(requirementsWordFileName, formatTemplate,outputDocument,"UseCases");

            GlobalUIRegistry.ControlFactory.ShowMessageBox("Document '" + outputDocument+ "' has been generated.", "Use Case Manager",
                                                           MessageBoxButtons.OK,
                                                           MessageBoxIcon.Information);
            // Passing a file name to Process.Start opens it with the application associated with
            // its extension.
            System.Diagnostics.Process.Start(outputDocument);
        }

        /// <summary>
        /// Sets the form 
        /// </summary>
        /// <param name="form"></param>
        public void SetForm(IFormHabanero form)
        {
        }
    }
}
