using System;
using System.Collections.Generic;
using System.Linq;
using Habanero.Base;
using Habanero.BO;
using UseCaseManager.BO;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Represents a 'normal' business object
    /// </summary>
    [Serializable()]
    public class Project : BusinessObject
    {
        /// <summary>
        /// A cached flattened list of use cases across all packages, kept in sync by event handlers
        /// once AllUseCases is first read.
        /// </summary>
        private BusinessObjectCollection<UseCase> _useCases;
        #region Properties
        public virtual System.Nullable<Guid> ProjectID
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("ProjectID"))); }
            set { this.SetPropertyValue("ProjectID", value); }
        }

        public virtual string ProjectName
        {
            get { return ((string)(this.GetPropertyValue("ProjectName"))); }
            set { this.SetPropertyValue("ProjectName", value); }
        }

        public virtual string Customer
        {
            get { return ((string)(this.GetPropertyValue("Customer"))); }
            set { this.SetPropertyValue("Customer", value); }
        }

        /// <summary>
        /// Gets the collection of 'Package's for this object
        /// </summary>
        public virtual BusinessObjectCollection<Package> Packages
        {
            get { return this.Relationships.GetRelatedCollection<Package>("Packages"); }
        }

        /// <summary>
        /// Gets the collection of 'Release's for this object
        /// </summary>
        public virtual BusinessObjectCollection<Release> Releases
        {
            get { return this.Relationships.GetRelatedCollection<Release>("Releases"); }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public Project()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal Project(Habanero.BO.ClassDefinition.ClassDef def) : base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected Project(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion


        #region CustomProperties
        ///<summary>
        ///The combined total of points assigned to all the releases of the project
        ///</summary>
        public int PointsAssigned
        {
            get
            {
                int total = 0;

                Releases.ForEach(release => total += release.PointsAssigned);

                return total;
            }
        }

        /// <summary>
        /// The PointsBaseLine is the measure of time to complete a task
        /// It starts of as a value points and is added as the drop is loaded.
        /// After a drop goes live eg week 1 finishes the PointsBaseLine for week 2's use cases 
        /// (which were estimated in week 0) which were completed in week 1 is determined and the PointsBaseLine == null (it was completed in month of the drop it was allocated to)
        /// A measure of the points baseline with which to compare Points Completed with
        /// ie. whether the project is lagging behind or not
        /// and how much it is lagging by
        /// </summary>

        public int PointsBaseline
        {
            get
            {
                int total = 0;

                Releases.ForEach(release => total += release.PointsBaseline);


                return total;
            }
        }
        ///<summary>
        ///A use case is considered complete when it has passed all test 
        ///and is deployed with no defects outstanding which are show stoppers occur
        ///The release plan must have the pointsBaseline defined for that drop to use this functionality.
        ///This is acheived in BeginDrop
        ///Note that this points total for the furture is updated with completed points ie when late new tasks are done they count.
        ///</summary>
        public int PointsCompleted
        {
            get
            {
                int total = 0;
                Releases.ForEach(release => total += release.PointsCompleted);
                
                return total;
            }
        }
        #endregion
        /// <summary>
        /// Call SetBaseline() after a project is live and before improvements to the drop planning are considered
        /// </summary>
        public void SetBaseline()
        {
            Releases.ForEach(release => release.SetBaseline());
            Packages.ForEach(package => package.SetBaseline());
        }

        #region Overridden methods

        /// <summary>
        /// Returns the project name as the string representation of the object
        /// </summary>
        /// <returns>Returns a string representation of the object</returns>
        public override string ToString()
        {
            return ProjectName;
        }

        #endregion


        public BusinessObjectCollection<UseCase> AllUseCases
        {
            get
            {
                BusinessObjectCollection<Package> packages = Packages;
                if (_useCases == null)
                {
                    foreach (Package package in packages)
                    {
                        RegisterForUseCasesEvents(package);
                    }
                    // Subscribed once, when the cache is built, so each added use case is inserted
                    // once.
                    packages.BusinessObjectAdded += Packages_OnBusinessObjectAdded;
                    packages.BusinessObjectRemoved += Packages_OnBusinessObjectRemoved;
                    _useCases = new BusinessObjectCollection<UseCase>();
                    // Built only once; after that, changes reach the cache only through the
                    // registered handlers.
                    packages.ForEach(package => _useCases.Add(package.UseCases));
                    // Sorted once when built; items added later by the handlers are not sorted
                    // again.
                    _useCases.Sort("UseCaseNumber", true, true);
                }
                return _useCases;
            }
        }

        private void RegisterForUseCasesEvents(Package package)
        {
            BusinessObjectCollection<UseCase> useCases = package.UseCases;
            // The handlers use _useCases, so they must not fire before the cache has been built.
            useCases.BusinessObjectAdded += UseCases_OnBusinessObjectAdded;
            useCases.BusinessObjectRemoved += UseCases_OnBusinessObjectRemoved;
        }

        private void UnRegisterForUseCasesEvents(Package package)
        {
            BusinessObjectCollection<UseCase> useCases = package.UseCases;
            useCases.BusinessObjectAdded -= UseCases_OnBusinessObjectAdded;
            useCases.BusinessObjectRemoved -= UseCases_OnBusinessObjectRemoved;
        }

        private void UseCases_OnBusinessObjectAdded(object sender, BOEventArgs<UseCase> e)
        {
            _useCases.Add(e.BusinessObject);
        }

        private void UseCases_OnBusinessObjectRemoved(object sender, BOEventArgs<UseCase> e)
        {
            _useCases.Remove(e.BusinessObject);
        }

        private void Packages_OnBusinessObjectAdded(object sender, BOEventArgs<Package> e)
        {
            RegisterForUseCasesEvents(e.BusinessObject);
            foreach (UseCase useCase in e.BusinessObject.UseCases)
            {
                _useCases.Add(useCase);
            }
        }

        private void Packages_OnBusinessObjectRemoved(object sender, BOEventArgs<Package> e)
        {
            UnRegisterForUseCasesEvents(e.BusinessObject);
            foreach(UseCase useCase in e.BusinessObject.UseCases)
            {
                _useCases.Remove(useCase);
            }
        }
        /// <summary>
        /// Drops of all of the project's releases, ordered by EndDate; the plotting methods depend
        /// on that order.
        /// </summary>
        public BusinessObjectCollection<Drop> GetDrops()
        {
          BusinessObjectCollection<Drop> drops = new BusinessObjectCollection<Drop>();
          // The criteria string is built from ProjectID's text; with a null ID it compares against
          // an empty value.
          drops.Load("Release.ProjectID = '" + ProjectID+ "'", "EndDate");
          return drops;
        }
        /// <summary>
        /// Burn-down of assigned points: starts at the project total on the first start date, then
        /// subtracts each drop's points at its end date.
        /// </summary>
        public List<DataItem> PlotPointsAssigned()
        {
            BusinessObjectCollection<Drop> drops = GetDrops();
            List<DataItem> data = new List<DataItem>();

            int points = PointsAssigned;
            // A project with no drops yet gives an empty series.
            if (drops.Count == 0) return data;
            data.Add(new DataItem((drops[0].StartDate.Value), points));
            foreach (Drop drop in drops)
            {
                points -= drop.PointsAssigned.Value;
                drop.PlotPointsAssigned = points;
                data.Add(new DataItem(drop.EndDate.Value, drop.PlotPointsAssigned));
            }
            return data;
        }

        public List<DataItem> PlotPointsBaseline()
        {
            BusinessObjectCollection<Drop> drops = GetDrops();
            List<DataItem> data = new List<DataItem>();

            // Same as PlotPointsAssigned, but uses the frozen baseline totals.
            int points = PointsBaseline;
            if (drops.Count == 0) return data;
            data.Add(new DataItem((drops[0].StartDate.Value), points));
            foreach (Drop drop in drops)
            {
                points -= drop.PointsBaseline.Value;
                drop.PlotPointsBaseline = points;
                data.Add(new DataItem(drop.EndDate.Value, drop.PlotPointsBaseline));
            }
            return data;
        }

        /// <summary>
        /// Actual burn-down up to today, then planned burn-down for the drops that have not
        /// finished, then a forecast of weekly overrun for any points left over.
        /// </summary>
        public List<DataItem> PlotPointsCompleted()
        {
            BusinessObjectCollection<Drop> drops = GetDrops();
            List<DataItem> data = new List<DataItem>();

            int points = PointsAssigned;
            if (drops.Count == 0) return data;
            data.Add(new DataItem((drops[0].StartDate.Value), points));
            // flatten the line for ie each consecutive drop is complete and has completed points == 0
            // a time line but no points for that time line
            foreach (Drop drop in drops)
            {
                // PointsCompleted reloads every use case on each call, and past drops call it
                // twice.
                if (drop.EndDate <= DateTime.Today && drop.PointsCompleted == 0)
                {
                    data.Add(new DataItem(drop.EndDate.Value, points));
                }
                if (drop.EndDate <= DateTime.Today && drop.PointsCompleted > 0)
                {
                    points -= drop.PointsCompleted.Value;
                    drop.PlotPointsCompleted = points;
                    data.Add(new DataItem(drop.EndDate.Value, drop.PlotPointsCompleted));
                }
            }
            // show set the line to pointscompleted ie points that remain after the last drop completed that is in the past has not comleted
            if (points > 0 && drops[drops.Count - 1].EndDate >= DateTime.Today)
                data.Add(new DataItem(DateTime.Today, points));
            // subtract from the remaining points all the pointsassigned for all drops that occur after APD
            foreach (Drop drop in drops)
            {
                // A drop ending exactly today was counted in the loop above, by its completed
                // points.
                if (drop.EndDate > DateTime.Today)
                {
                    points -= drop.PointsAssigned.Value;
                    drop.PlotPointsCompleted = points;
                    data.Add(new DataItem(drop.EndDate.Value, drop.PlotPointsCompleted));
                }
            }
            if (points==0)
                return data;
            else
            {
                // add the lag dates and points if there are outstanding points
                // At least 1, so fewer points than drops still give a whole-week forecast.
                int averageWeeklyTask = Math.Max(1, PointsAssigned/drops.Count);
                // Weeks needed to clear the remainder at that rate. Example: 30 left at 12 per
                // week gives ceil(2.5) = 3. If points is negative, the loop adds no weeks.
                int forecast = (int)Math.Ceiling((points * 1.0) / averageWeeklyTask);

                for (int week = 1; week <= forecast; week++)
                {
                    // Forecast points fall at weekly steps after the last drop's end date.
                    DateTime lag = drops[drops.Count - 1].EndDate.Value.AddDays(7 * week);
                    int pointsUpto = points - (week *averageWeeklyTask);

                    if (pointsUpto > 0)
                    {
                        data.Add(new DataItem(lag, pointsUpto));
                    }
                    else
                    {
                        // Clamped at zero so the final forecast week doesn't plot a negative
                        // value.
                        data.Add(new DataItem(lag, 0));
                    }
                }
                return data;
            }
        }
            
    }
}
