/*
 * Keeps one Project in a static field that every caller shares, so a project must be assigned
 * through the setter before anything reads it.
 */
using Habanero.BO;
using UseCaseManager.BO;

namespace UseCaseManager.Logic
{
    public class UseCaseManagerRegistry
    {
        private static Project _currentProject;

        public static Project CurrentProject
        {
            get
            {
                // Reading while nothing is assigned throws BusinessObjectNotFoundException instead
                // of returning null, and assigning null makes later reads throw again.
                if (_currentProject == null)
                {
                    throw new BusinessObjectNotFoundException("No project has been loaded.");
                }
                return _currentProject;
            }
            set { _currentProject = value; }
        }
    }
}
