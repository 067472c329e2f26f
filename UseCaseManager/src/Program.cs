using System;
using System.IO;
using System.Windows.Forms;
using Habanero.Base;
using Habanero.Base.Exceptions;
using Habanero.BO;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;
using UseCaseManager.Logic;
using log4net;
using DialogResult = Habanero.UI.Base.DialogResult;
using FormWindowState = Habanero.UI.Base.FormWindowState;
using MessageBoxButtons = Habanero.UI.Base.MessageBoxButtons;
using MessageBoxIcon = Habanero.UI.Base.MessageBoxIcon;

namespace UseCaseManager
{
    /// <summary>
    /// Entry point that keeps a single in-memory data store and the path of the file it was loaded
    /// from or will be saved to.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Every business object is held in this store; File actions replace or save it as a whole.
        /// </summary>
        private static DataStoreInMemory _loadedDataStore;

        /// <summary>
        /// Holds "NewProject.dat" at start and after New, which SaveFile treats as a file that has
        /// never been saved.
        /// </summary>
        private static string _dataFileLocation = "NewProject.dat";

        [STAThread]
        static void Main()
        {
            // The name and version must be set before the app manager is built, because it is
            // given these values.
            GlobalRegistry.ApplicationName = "UseCaseManager";
            GlobalRegistry.ApplicationVersion = "v1.0.0.3";
            HabaneroAppMemoryWin appMgr = new HabaneroAppMemoryWin(GlobalRegistry.ApplicationName, GlobalRegistry.ApplicationVersion);
			// Class definitions must be supplied before Startup so that Habanero can load the
			// business object mappings.
			appMgr.ClassDefsXml = BOBroker.GetClassDefsXml();
            try
            {
                log.Debug(string.Format("-------- {0} {1} Starting  ---------", GlobalRegistry.ApplicationName, GlobalRegistry.ApplicationVersion));
                // If Startup returns false the application quits; an exception here is only logged
                // and start-up continues.
                if (!appMgr.Startup()) return;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }


            try
            {
                // The in-memory accessor replaces any data accessor set during Startup; all
                // loading and saving goes through this store.
                _loadedDataStore = new DataStoreInMemory();
                BORegistry.DataAccessor = new DataAccessorInMemory(_loadedDataStore);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                FormWin programForm = new FormWin();

                SetupMainForm(programForm);
                // Blocks until the main form closes, so any error thrown while the UI runs and not
                // handled elsewhere reaches the catch below.
                Application.Run(programForm);
            }

            catch (Exception ex)
            {
                GlobalRegistry.UIExceptionNotifier.Notify(ex, "An error has occurred in the application.",
                                                          "Application Error");
            }
         
        }
        /// <summary>
        /// This method setups the main form which consists of the mainMenu and the programForm.
        /// </summary>
        /// <param name="programForm"></param>
        public static void SetupMainForm(IFormHabanero programForm)
        {
            IControlFactory controlFactory = new ControlFactoryWin();
            // The menu is built from the factory created here, but the closing prompt uses
            // GlobalUIRegistry.ControlFactory.
            IMainMenuHabanero mainMenuWin = SetupMainMenu(programForm, controlFactory, new MenuBuilderWin(controlFactory));

            mainMenuWin.DockInForm(programForm);
            programForm.Text = GlobalRegistry.ApplicationName + " " + GlobalRegistry.ApplicationVersion;
            programForm.WindowState = FormWindowState.Maximized;
            var form = programForm as Form;

            // The cast assumes the Windows Forms implementation, which is the only one Main passes
            // in.
            form.Closing +=new System.ComponentModel.CancelEventHandler( ProgramFormWin_OnClosing);
        }

        /// <summary>
        /// Closing asks to save: Yes saves, Cancel keeps the form open, No closes without saving.
        /// </summary>
        private static void ProgramFormWin_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
          
            DialogResult dr =  GlobalUIRegistry.ControlFactory.ShowMessageBox("Do you want to save changes to " + _dataFileLocation + "?",
                                                    "Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // SaveFile may open a Save As dialog; if the user cancels that dialog, the file
                // is still unsaved and the form stays open.
                SaveFile();
                e.Cancel = _dataFileLocation == "NewProject.dat";
            }
            else if (dr == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        
        }


        /// <summary>
        /// This method sets up the main menu that is displayed on the main form.
        /// Each of the options that a user can select on the main menu is listed below. Along with each of its respective
        /// nested menu items. 
        /// </summary>
        /// <param name="programForm"></param>
        /// <param name="controlFactory"></param>
        /// <param name="menuBuilder"></param>
        /// <returns></returns>
        public static IMainMenuHabanero SetupMainMenu(IFormHabanero programForm, IControlFactory controlFactory,
                                                      IMenuBuilder menuBuilder)
        {
            // The Manage Use Cases submenu is added last, so the File menu comes first in the menu
            // bar.
            var mainMenu = new HabaneroMenu("Main", programForm, GlobalUIRegistry.ControlFactory);
            HabaneroMenu fileMenu = mainMenu.AddSubMenu("&File");
            HabaneroMenu.Item newFileMenuItem = fileMenu.AddMenuItem("&New");
            newFileMenuItem.CustomHandler += ((sender, e) => NewFile());
            HabaneroMenu.Item openDatFileMenuItem = fileMenu.AddMenuItem("&Open");
            openDatFileMenuItem.CustomHandler += ((sender, e) => OpenDatFile());
            HabaneroMenu.Item saveFileMenuItem = fileMenu.AddMenuItem("&Save");
            saveFileMenuItem.CustomHandler += ((sender, e) => SaveFile());
            HabaneroMenu.Item saveAsFileMenuItem = fileMenu.AddMenuItem("Save &As");
            saveAsFileMenuItem.CustomHandler += ((sender, e) => SaveAsFile());
            HabaneroMenu.Item exitMenuItem = fileMenu.AddMenuItem("E&xit");
            // Exit goes through Close, so the closing save prompt runs here as well.
            exitMenuItem.CustomHandler += ((sender, e) => programForm.Close());
            AddManageMenu(mainMenu, controlFactory);
            // The menu builder turns the menu description into real menu controls; nothing is
            // shown before this call.
            return menuBuilder.BuildMainMenu(mainMenu);
            
        }
        /// <summary>
        /// This method creates a menu item called Manage Use Cases in the main menu to contain all the panels seen
        /// on the main control.
        /// </summary>
        /// <param name="mainMenu"></param>
        /// <param name="controlFactory"></param>
        private static void AddManageMenu(HabaneroMenu mainMenu, IControlFactory controlFactory)
        {
           
            // The order of the AddToMenu calls below sets the order of the items in this submenu.
            HabaneroMenu useCasesMenu = mainMenu.AddSubMenu("&Manage Use Cases");

            MenuItemCreator projectsGridControlItem = new UseCaseManager.UI.Menu.ProjectsGridControlMenuItem();
            projectsGridControlItem.AddToMenu(useCasesMenu, controlFactory);

            MenuItemCreator packagesAndUseCasesMenuItem = new UseCaseManager.UI.Menu.PackagesAndUseCasesControlMenuItem();
            packagesAndUseCasesMenuItem.AddToMenu(useCasesMenu, controlFactory);


            MenuItemCreator useCaseAndUseCaseStepsMenuItem =new UseCaseManager.UI.Menu.UseCasesAndUseCaseStepsControlMenuItem();
            useCaseAndUseCaseStepsMenuItem.AddToMenu(useCasesMenu, controlFactory);

            MenuItemCreator releasesAndDropsMenuItem =
                new UseCaseManager.UI.Menu.ReleasesAndDropsControlMenuItem();
            releasesAndDropsMenuItem.AddToMenu(useCasesMenu, controlFactory);

            MenuItemCreator dropPlanningMenuItem = new UseCaseManager.UI.Menu.ReleaseDropsPlanningControlMenuItem();
            dropPlanningMenuItem.AddToMenu(useCasesMenu, controlFactory);

            MenuItemCreator dropCompletionMenuItem = new UseCaseManager.Menu.DropCompletionControlMenuItem();
            dropCompletionMenuItem.AddToMenu(useCasesMenu, controlFactory);

            MenuItemCreator burnDownAnalysisMenuItem = new UseCaseManager.Menu.BurnDownAnalysisControlMenuItem();
            burnDownAnalysisMenuItem.AddToMenu(useCasesMenu, controlFactory);
        }
        /// <summary>
        /// Loads the project from the current .dat data file.
        /// </summary>
        private static bool LoadProject()
        {
            try
            {
                // A missing file is not an error: the store stays empty and a new project is set
                // up.
                if (File.Exists(_dataFileLocation))
                {
                    _loadedDataStore.Load(_dataFileLocation);
                }
                // The accessor is rebuilt because OpenDatFile has just replaced the store
                // instance.
                BORegistry.DataAccessor = new DataAccessorInMemory(_loadedDataStore);
                BusinessObjectCollection<BO.Project> projectList = Broker.GetBusinessObjectCollection<BO.Project>("", "");
                // Only one project per file is supported; a second project is reported through the
                // notifier and is not loaded.
                if(projectList.Count > 1)
                    throw new HabaneroDeveloperException("This application does not support more than one project loaded at a time.", "");
                // When the file holds no projects, a new one is added to the list and becomes
                // the current project.
                if (projectList.Count == 0) projectList.Add(new BO.Project());
                UseCaseManagerRegistry.CurrentProject = projectList[0];
                return true;
            }
            catch (Exception ex)
            {
                GlobalRegistry.UIExceptionNotifier.Notify(ex, "An error occurred when trying to load the Project.",
                                                      "Application Error");
                return false;
            }
        }
        /// <summary>
        /// Handler for the New item of the File menu.
        /// This method starts a new empty data store where the data file location is NewProject.dat
        /// </summary>
        private static void NewFile()
        {
            // The data store and accessor are replaced together so that new objects go to the new
            // empty store.
            _loadedDataStore = new DataStoreInMemory();
            BORegistry.DataAccessor = new DataAccessorInMemory(_loadedDataStore);
            UseCaseManagerRegistry.CurrentProject = null;
            // This placeholder name is what makes the next Save go to Save As.
            _dataFileLocation = "NewProject.dat";
        }
        /// <summary>
        /// Handler for the Save item of the File menu.
        /// This methods saves the current file. If the current file hasn't been saved it prompts the SaveAs window to open.
        /// </summary>
        private static void SaveFile()
        {
            // A file that has never been saved has no real path yet, so the user is asked for one.
            if (_dataFileLocation == "NewProject.dat")
            {
                SaveAsFile();
            }
            else
            {
                // The project is saved to the store before any file is written, so the file gets its
                // latest state.
                UseCaseManagerRegistry.CurrentProject.Save();
                SaveCurrentDataStore();
            }
        }
        /// <summary>
        /// Handler for the Save As item of the File menu.
        /// This method opens the save as window.This window allows the user to locate a directory and save the current
        /// file there as a .dat file.
        /// </summary>
        private static void SaveAsFile()
        {
            SaveFileDialog fileDialog = new SaveFileDialog
            {
                Filter = "Use Case Manager Project (*.dat)|*.dat",
                DefaultExt = "dat",
                AddExtension = true,
            };
            if(fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               BusinessObjectCollection<BO.Project> projectList = Broker.GetBusinessObjectCollection<BO.Project>("", "");
                // An empty store gets a default project, so the saved file always holds one.
                if (projectList.Count == 0)
                {
                    var projectNew = new BO.Project(){ProjectName = "projectName"};
                    projectList.Add(projectNew);
                    UseCaseManagerRegistry.CurrentProject = projectNew;
                     projectList.SaveAll();
                }else
                {
                    UseCaseManagerRegistry.CurrentProject = projectList[0];
                }
                UseCaseManagerRegistry.CurrentProject.Save();
                // The chosen path becomes current, so later Saves write there without asking
                // again.
                _dataFileLocation = fileDialog.FileName;
                SaveCurrentDataStore();
            }
           
         
        }
        /// <summary>
        /// Handler for the Open item of the File menu.
        /// This method opens the OpenFile window. This window allows the user to locate a .dat file and load its data.
        /// </summary>
        private static void OpenDatFile()
        {
            // AddExtension is not set here; the .dat filter is the only restriction on which files
            // can be chosen.
            OpenFileDialog fileDialog = new OpenFileDialog{Filter = "Use Case Manager Project (*.dat)|*.dat", DefaultExt = "dat"};
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The old store is discarded before loading, so data from the previous file does
                // not mix with the new one.
                DataStoreInMemory previousDataStore = _loadedDataStore;
                string previousDataFileLocation = _dataFileLocation;
                _loadedDataStore = new DataStoreInMemory();
                _dataFileLocation = fileDialog.FileName;
                if (!LoadProject())
                {
                    // A file that cannot be loaded leaves the previous one open, so the next Save
                    // does not write an empty store over the file that failed.
                    _loadedDataStore = previousDataStore;
                    _dataFileLocation = previousDataFileLocation;
                    BORegistry.DataAccessor = new DataAccessorInMemory(_loadedDataStore);
                }
            }
          
        }
        /// <summary>
        /// Saves the DataStore file.
        /// </summary>
        private static void SaveCurrentDataStore()
        {
            // Writes the whole store, overwriting the file at the current path.
            _loadedDataStore.Save(_dataFileLocation);
        }
        private static readonly ILog log = LogManager.GetLogger(typeof (Program));
    }
}
