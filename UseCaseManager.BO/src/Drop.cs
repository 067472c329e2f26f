using System;
using Habanero.BO;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Represents a 'normal' business object
    /// </summary>
    [Serializable()]
    public class Drop : BusinessObject
    {
        /// <summary>
        /// These plot values are not persisted; they are filled in by the Project.Plot... methods
        /// and keep only the last computed value.
        /// </summary>
        private int _plotPointsAssigned ;
        private int _plotPointsBaseline;
        private int _plotPointsCompleted ;
        #region Properties
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   DropID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("DropID"))); }
            set { this.SetPropertyValue("DropID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.DateTime>   StartDate 
        {
            get { return ((System.Nullable<System.DateTime>)(this.GetPropertyValue("StartDate"))); }
            set { this.SetPropertyValue("StartDate", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.DateTime>   EndDate 
        {
            get { return ((System.Nullable<System.DateTime>)(this.GetPropertyValue("EndDate"))); }
            set { this.SetPropertyValue("EndDate", value); }
        }
    
        /// -generated property
        public virtual string   Name 
        {
            get { return ((string)(this.GetPropertyValue("Name"))); }
            set { this.SetPropertyValue("Name", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   ReleaseID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("ReleaseID"))); }
            set { this.SetPropertyValue("ReleaseID", value); }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public virtual Release Release
        {
            get { return ((Release)(this.Relationships.GetRelatedObject("Release"))); }
            set { this.Relationships.SetRelatedObject("Release", value); }
        }
        
        public virtual BusinessObjectCollection<UseCase> UseCases
        {
            get { return this.Relationships.GetRelatedCollection<UseCase>("UseCases"); }
        }
        
        #endregion
    
    
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public Drop()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal Drop(Habanero.BO.ClassDefinition.ClassDef def): base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected Drop(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region CustomProperties
        ///<summary>
        ///An estimated usecase will be allocated to a drop
        ///Usecases are the lowest level of a delievable and is scheduled to 
        ///be complete by the end date of the drop
        ///</summary>
        public virtual int? PointsAssigned
        {
            // Never returns null even though the type is int?; use cases without an estimate count
            // as 0, and an empty drop gives 0.
            get
            {
                    
                int total=0;
                UseCases.ForEach(
                        useCase => total += (useCase.PointsAssigned==null)?0:useCase.PointsAssigned.Value);


                return total;
            }
        }

        ///<summary>
        ///Points that were estimated for the use cases of this drop when the 
        ///project went live at the start of the first drop
        ///</summary>
        public virtual int? PointsBaseline
        {
            // Use cases whose baseline was never set, or was set while they were unallocated,
            // count as 0.
            get
            {
                int total = 0;
                UseCases.ForEach(
                        useCase => total += (useCase.PointsBaseline == null) ? 0 : useCase.PointsBaseline.Value);
                       

                return total;

            }
        }
        ///<summary>
        ///A use case is considered complete when it has passed all test 
        ///and is deployed with no outstanding issues; the PointsAssigned of the use cases 
        ///completed in this drop are taken into consideration
        ///</summary>
        public virtual int? PointsCompleted
        {
            // Completion is matched by CompletedInDropID, not by allocation, so a use case can be
            // completed in a different drop from the one it was assigned to.
            get
            {    
                int total=0;
                
                // Loads every use case in the store on each read, so repeated reads in a loop cost
                // a full load each time.
                BusinessObjectCollection<UseCase> useCases= new BusinessObjectCollection<UseCase>();
                useCases.LoadAll();
                foreach (UseCase useCase in useCases)
                    {
                        // Only points for use cases completed in this drop are summed; a use case
                        // with no PointsAssigned counts as 0.
                        if(useCase.CompletedInDropID == DropID)
                        total += (useCase.PointsAssigned==null)?0:useCase.PointsAssigned.Value;
                    }
               
                return total;
            }
        }
        #endregion

        public void SetBaseline()
        {
            // Baselines only the use cases currently allocated to this drop.
            UseCases.ForEach(useCase =>useCase.SetBaseline() );
        }

        [System.Xml.Serialization.XmlIgnore]
        public int PlotPointsAssigned
        {
            get { return _plotPointsAssigned; }
            // Internal setters: only the plotting code in this assembly writes these values.
            internal set { _plotPointsAssigned = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int PlotPointsBaseline
        {
            get { return _plotPointsBaseline; }
            internal set { _plotPointsBaseline = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int PlotPointsCompleted
        {
            get { return _plotPointsCompleted; }
            internal set { _plotPointsCompleted = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int CumulativePointsAssignedRemaining { get; internal set; }

        [System.Xml.Serialization.XmlIgnore]
        public int CumulativePointsBaselineRemaining { get; internal set; }

        [System.Xml.Serialization.XmlIgnore]
        public int CumulativePointsCompletedRemaining { get; internal set; }
        public override string ToString()
        {
            // Falls back to the end date text when the drop has no name.
            return String.IsNullOrEmpty(Name) ? EndDate.ToString() : Name;
        }
    }
}
