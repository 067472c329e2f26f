using System;
using Habanero.BO;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Represents a 'normal' business object
    /// </summary>
    [Serializable()]
    public class UseCaseStep : BusinessObject
    {
        #region Properties
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   UseCaseStepID 
        {
            // Property names must match the class definitions used by GetPropertyValue and
            // SetPropertyValue.
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("UseCaseStepID"))); }
            set { this.SetPropertyValue("UseCaseStepID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<System.Guid>   UseCaseID 
        {
            // Foreign key to the owning use case; should agree with the UseCase relationship.
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("UseCaseID"))); }
            set { this.SetPropertyValue("UseCaseID", value); }
        }
    
        /// -generated property
        public virtual System.Nullable<int>   StepNumber 
        {
            // Nullable, so a step may have no number yet.
            get { return ((System.Nullable<int>)(this.GetPropertyValue("StepNumber"))); }
            set { this.SetPropertyValue("StepNumber", value); }
        }
    
        /// -generated property
        public virtual string   StepDescription 
        {
            get { return ((string)(this.GetPropertyValue("StepDescription"))); }
            set { this.SetPropertyValue("StepDescription", value); }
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
        
        /// <summary>
        /// Resolved through the "UseCase" relationship rather than by UseCaseID directly.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual UseCase UseCase
        {
            get { return ((UseCase)(this.Relationships.GetRelatedObject("UseCase"))); }
            set { this.Relationships.SetRelatedObject("UseCase", value); }
        }
        
        #endregion
    
    
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public UseCaseStep()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal UseCaseStep(Habanero.BO.ClassDefinition.ClassDef def): base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected UseCaseStep(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion
    
        #region Overridden methods
    
        /// <summary>
        /// Returns the step description as the string representation of the object
        /// </summary>
        /// <returns>Returns a string representation of the object</returns>
        public override string ToString()
        {
            // Returns null when no description is set.
            return StepDescription;
        }
    
        #endregion
    }
}
