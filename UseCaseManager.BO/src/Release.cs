using System;
using System.Linq;
using Habanero.BO;
using Habanero.Base.Exceptions;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Represents a 'normal' business object
    /// </summary>
    [Serializable()]
    public class Release : BusinessObject
    {
        #region Properties
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   ReleaseID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("ReleaseID"))); }
            set { this.SetPropertyValue("ReleaseID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.DateTime>   StartWorkDate 
        {
            get { return ((System.Nullable<System.DateTime>)(this.GetPropertyValue("StartWorkDate"))); }
            set { this.SetPropertyValue("StartWorkDate", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   ProjectID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("ProjectID"))); }
            set { this.SetPropertyValue("ProjectID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.DateTime>   EndWorkDate 
        {
            get { return ((System.Nullable<System.DateTime>)(this.GetPropertyValue("EndWorkDate"))); }
            set { this.SetPropertyValue("EndWorkDate", value); }
        }
    
        /// -generated property
        public virtual string   ReleaseName 
        {
            get { return ((string)(this.GetPropertyValue("ReleaseName"))); }
            set { this.SetPropertyValue("ReleaseName", value); }
        }
        
        public virtual BusinessObjectCollection<Drop> Drops
        {
            get { return this.Relationships.GetRelatedCollection<Drop>("Drops"); }
        }
        
        #endregion
    
    
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public Release()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal Release(Habanero.BO.ClassDefinition.ClassDef def): base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected Release(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region CustomProperties
        ///<summary>
        ///The combined total of points assigned to all the drops of a release
        ///</summary>
        public int PointsAssigned
        {   
            // Relies on Drop.PointsAssigned never being null; an empty release gives 0.
            get
            {
                int totalPointsForRelease = 0;

                Drops.ForEach(drop=> totalPointsForRelease += drop.PointsAssigned.Value);
                return totalPointsForRelease;
            }
        }
        
        /// <summary>
        /// The PointsBaseLine is the measure of time to complete a task
        /// It starts of as a value points and is added as the drop is loaded.
        /// After a drop goes live eg week 1 finishes the PointsBaseLine for week 2's use cases 
        /// (which were estimated in week 0) which were completed in week 1 is determined and the PointsBaseLine == null 
        /// (it was completed in month of the drop it was allocated to)
        /// A measure of the points baseline with which to compare Points Completed with
        /// ie. whether the project is lagging behind or not
        /// and how much it is lagging by
        /// </summary>

        public int PointsBaseline
        {
            get
            {
                int total=0;
                // Safe to call .Value because Drop.PointsBaseline always returns a number.
                Drops.ForEach(drop=> total += drop.PointsBaseline.Value);
                
               return total;
            }
        }
        ///<summary>
        ///A use case is considered complete when it has passed all test 
        ///and is deployed with no defects outstanding which affect its operation
        ///PointsCompleted is a summation of the Points assigned to all use cases of the release contained are
        ///Completed
        ///</summary>
        public int PointsCompleted
        {
            get
            {
                int total = 0;
                // Each drop reloads all use cases, so this costs one full load per drop.
                Drops.ForEach(drop => total += drop.PointsCompleted.Value);

                return total;

            }
        }
        #endregion

        public void SetBaseline()
        {
            // Baselines only the use cases allocated to this release's drops.
            Drops.ForEach(drop => drop.SetBaseline());
        }

        public void AssignCumulativePointsAssignedRemainingToDrops()
        {
            AssignRemainingToDrops(PointsAssigned, drop => drop.PointsAssigned, (drop, remaining) => drop.CumulativePointsAssignedRemaining = remaining);
        }

        public void AssignCumulativeBaselinePointsRemainingToDrops()
        {
            AssignRemainingToDrops(PointsBaseline, drop => drop.PointsBaseline, (drop, remaining) => drop.CumulativePointsBaselineRemaining = remaining);
        }

        public void AssignCumulativePointsCompletedRemainingToDrops()
        {
            AssignRemainingToDrops(PointsCompleted, drop => drop.PointsCompleted, (drop, remaining) => drop.CumulativePointsCompletedRemaining = remaining);
        }

        /// <summary>
        /// Walks the drops by end date, giving each the release total less the running sum up to and
        /// including that drop (drops of 10, 4 and 6 points show 10, 6, 0).
        /// </summary>
        private void AssignRemainingToDrops(int total, Func<Drop, int?> points, Action<Drop, int> assign)
        {
            foreach (Drop drop in Drops.OrderBy(drop => drop.EndDate).ToList())
            {
                total -= points(drop).Value;
                assign(drop, total);
            }
        }
    
        #region Overridden methods
    
        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns>Returns a string representation of the object</returns>
        public override string ToString()
        {
            return ReleaseName;
        }
    
        #endregion
    
        #region CustombusinessMethods
        ///<summary>
        /// A release has a start workdate and end Workdate.
        /// CreateDrops() method will create 
        /// in intervals of a week with a drop collection 
        /// with a startdate for the first week starting on the first workday of release
        /// Weeks are consecutive and determine an end date of the week
        /// </summary>
        public void CreateDrops()
        {
            // Drops are only generated once; a second call would otherwise append overlapping
            // weeks.
            if (Drops.Count > 0)
            {
                throw new UserException("You cannot create drops since the release already has drops");
            }
          
            if (StartWorkDate==null)
            {
                throw new UserException("The release must have a StartWorkDate");
            }
            if (EndWorkDate==null)
            {
                throw new UserException("The release must have a EndWorkDate");
            }
            // Equal start and end dates are allowed and produce a single week.
            if (StartWorkDate > EndWorkDate)
            {
                throw new UserException("The StartWorkDate is after the EndWorkDate");
            }
            // Starts one day before the first workday so the first loop pass puts StartDate on
            // StartWorkDate itself.
            DateTime endDate = StartWorkDate.Value.AddDays(-1);
            int weekCount = 0;
            // Creates 7-day drops until one reaches the end date; the last drop can run past
            // EndWorkDate. Example: a start on the 1st and an end on the 10th gives drops 1st–7th
            // and 8th–14th.
            while (endDate < EndWorkDate.Value)
            {
                Drop drop = new Drop
                                {
                                    StartDate = endDate.AddDays(1)
                                };
                ++weekCount;
                endDate = drop.StartDate.Value.AddDays(6);
                drop.EndDate = endDate;
                drop.Name = "Week " + weekCount;
                Drops.Add(drop);
            }
            // Saves the release together with the new drops; nothing is persisted if validation
            // throws first.
            Save();
        }
        #endregion
    }
}
