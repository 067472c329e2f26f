using System;
using Habanero.BO;
namespace UseCaseManager.BO
{
    /// <summary>
    ///Used to group similair use cases 
    /// </summary>
    [Serializable()]
    public class Package : BusinessObject
    {
        #region Properties
        /// <summary>
        /// Key that UseCase.PackageID refers to.
        /// </summary>
        public virtual System.Nullable<Guid> PackageID
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("PackageID"))); }
            set { this.SetPropertyValue("PackageID", value); }
        }

        public virtual string PackageName
        {
            get { return ((string)(this.GetPropertyValue("PackageName"))); }
            set { this.SetPropertyValue("PackageName", value); }
        }

        /// <summary>
        /// Ties the package to its project and must agree with the Project relationship.
        /// </summary>
        public virtual System.Nullable<Guid> ProjectID
        {
            get { return ((System.Nullable<System.Guid>)(this.GetPropertyValue("ProjectID"))); }
            set { this.SetPropertyValue("ProjectID", value); }
        }

        public virtual string PackageNumber
        {
            get { return ((string)(this.GetPropertyValue("PackageNumber"))); }
            set { this.SetPropertyValue("PackageNumber", value); }
        }

        /// <summary>
        /// Gets and sets the related 'Project' object
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual Project Project
        {
            get { return ((Project)(this.Relationships.GetRelatedObject("Project"))); }
            set { this.Relationships.SetRelatedObject("Project", value); }
        }

        /// <summary>
        /// Gets the collection of 'UseCase's for this object
        /// </summary>
        public virtual BusinessObjectCollection<UseCase> UseCases
        {
            get { return this.Relationships.GetRelatedCollection<UseCase>("UseCases"); }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor to initialise a new business object
        /// </summary>
        public Package()
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with the given class definition
        /// </summary>
        /// <param name="def">The class definition to use</param>
        protected internal Package(Habanero.BO.ClassDefinition.ClassDef def) : base(def)
        {
        }

        /// <summary>
        /// Constructor to initialise a business object with serialised data
        /// Use this to deserialise an object
        /// </summary>
        /// <param name="info">The SerializationInfo to use</param>
        /// <param name="context">The StreamingContext to use</param>
        protected Package(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion
        /// <summary>
        /// Sum of the frozen baselines of every use case in the package.
        /// </summary>
        public int TotalBaselinePoints
        {
            get
            {
                int totalBaselinePointsForPackage=0;
                UseCases.ForEach(useCase =>
                                     {
                                         // As in Drop.PointsBaseline, a null baseline (a use case
                                         // never allocated to a drop when the baseline was set)
                                         // counts as 0.
                                         totalBaselinePointsForPackage += (useCase.PointsBaseline == null) ? 0 : useCase.PointsBaseline.Value;

                                     });
                return totalBaselinePointsForPackage;

            }
        }

        /// <summary>
        /// Sets the baseline of every use case in the package, including ones Project.SetBaseline
        /// also reaches through releases and drops; the result is the same either way because
        /// UseCase.SetBaseline depends only on its own fields.
        /// </summary>
        public void SetBaseline()
        {
            UseCases.ForEach(useCase => useCase.SetBaseline());
        } 
        public override string ToString()
        {
            // Package names are what UseCase.ToString shows as its prefix.
            return PackageName;
        }
    }
}
