using System;
using Habanero.BO;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Represents a 'normal' business object
    /// </summary>
    [Serializable()]
    public class UseCase : BusinessObject
    {
        #region Properties
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   UseCaseID 
        {
            // Each generated property reads and writes by name; the string has to match the
            // property name in the class definitions exactly.
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("UseCaseID"))); }
            set { this.SetPropertyValue("UseCaseID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   PackageID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("PackageID"))); }
            set { this.SetPropertyValue("PackageID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<int>   UseCaseNumber 
        {
            get { return ((System.Nullable<int>)(this.GetPropertyValue("UseCaseNumber"))); }
            set { this.SetPropertyValue("UseCaseNumber", value); }
        }
    
        /// -generated property
        public virtual string   UseCaseName 
        {
            get { return ((string)(this.GetPropertyValue("UseCaseName"))); }
            set { this.SetPropertyValue("UseCaseName", value); }
        }
    
        /// -generated property
        public virtual string   Actors 
        {
            get { return ((string)(this.GetPropertyValue("Actors"))); }
            set { this.SetPropertyValue("Actors", value); }
        }
    
        /// -generated property
        public virtual string   Description 
        {
            get { return ((string)(this.GetPropertyValue("Description"))); }
            set { this.SetPropertyValue("Description", value); }
        }
    
        /// -generated property
        public virtual string   Assumptions 
        {
            get { return ((string)(this.GetPropertyValue("Assumptions"))); }
            set { this.SetPropertyValue("Assumptions", value); }
        }
    
        /// -generated property
        public virtual string   PreConditions 
        {
            get { return ((string)(this.GetPropertyValue("PreConditions"))); }
            set { this.SetPropertyValue("PreConditions", value); }
        }
    
        /// -generated property
        public virtual string   PostConditions 
        {
            get { return ((string)(this.GetPropertyValue("PostConditions"))); }
            set { this.SetPropertyValue("PostConditions", value); }
        }
    
        /// -generated property
        public virtual string   Trigger 
        {
            get { return ((string)(this.GetPropertyValue("Trigger"))); }
            set { this.SetPropertyValue("Trigger", value); }
        }
    
        /// -generated property
        public virtual string   UserLastUpdated 
        {
            get { return ((string)(this.GetPropertyValue("UserLastUpdated"))); }
            set { this.SetPropertyValue("UserLastUpdated", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.DateTime>   DateTimeLastUpdated 
        {
            get { return ((System.Nullable<System.DateTime>)(this.GetPropertyValue("DateTimeLastUpdated"))); }
            set { this.SetPropertyValue("DateTimeLastUpdated", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   DropID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("DropID"))); }
            set { this.SetPropertyValue("DropID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<int>   PointsAssigned 
        {
            get { return ((System.Nullable<int>)(this.GetPropertyValue("PointsAssigned"))); }
            set { this.SetPropertyValue("PointsAssigned", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   CompletedInDropID 
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("CompletedInDropID"))); }
            set { this.SetPropertyValue("CompletedInDropID", value); }
        }
        
        /// <summary>
        /// Resolved through the "Package" relationship, which must agree with PackageID.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual Package Package
        {
            get { return ((Package)(this.Relationships.GetRelatedObject("Package"))); }
            set { this.Relationships.SetRelatedObject("Package", value); }
        }
        
        /// <summary>
        /// The steps belonging to this use case, loaded through the "UseCaseSteps" relationship.
        /// </summary>
        public virtual BusinessObjectCollection<UseCaseStep> UseCaseSteps
        {
            get { return this.Relationships.GetRelatedCollection<UseCaseStep>("UseCaseSteps"); }
        }
        
        #endregion
    
    
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public UseCase()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal UseCase(Habanero.BO.ClassDefinition.ClassDef def): base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected UseCase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion
    
        #region Overridden methods
    
        /// <summary>
        /// Returns a string representation of the object, in the form:
        /// 	{Package}- {UseCaseName}(UC{UseCaseNumber}) - A{PointsAssigned} B{PointsBaseline}
        /// </summary>
        /// <returns>Returns a string representation of the object</returns>
        public override string ToString()
        {
            // Package, UseCaseNumber, PointsAssigned and PointsBaseline may each be null; string
            // concatenation renders a null as empty, so a use case with no baseline shows as "...
            // - A5 B".
            return Package + "- " + UseCaseName + "(UC" + UseCaseNumber + ") - A" + PointsAssigned + " B" + PointsBaseline;
        }
    
        #endregion

        #region CustomProperties
        ///<summary>
        ///Points that were estimated for this use case when the 
        ///project went live at the start of the first drop
        ///</summary>
        [System.Xml.Serialization.XmlIgnore]
        public int? PointsBaseline
        {
            // Read through the same property store as the generated properties, so
            // "PointsBaseline" has to be defined for UseCase in the class definitions.
            get { return ((System.Nullable<int>)(this.GetPropertyValue("PointsBaseline")));  }
            private set { this.SetPropertyValue("PointsBaseline", value); }
        }

       
        #endregion

        /// <summary>
        /// Freezes the current PointsAssigned as the baseline, but only for a use case already
        /// allocated to a drop. An unallocated use case gets a null baseline, so drop totals count
        /// it as 0 and package totals fail on it.
        /// </summary>
        public void SetBaseline()
        {
             // Calling this again overwrites the earlier baseline with the current estimate; the
             // private setter means this is the only way the baseline changes from this class.
             PointsBaseline = DropID==null? null : PointsAssigned;
        }
    }
}
