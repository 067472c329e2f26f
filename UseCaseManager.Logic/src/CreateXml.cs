/*
 * Writes two XML files into the working directory. WritingFile loads the Drop and UseCase
 * collections through the Broker and serializes both with XmlSerializer into BOs.xml, using shared
 * attribute overrides to name each collection's member elements. ProjectUseCases walks a project's
 * packages, their use cases and each use case's steps with an XmlWriter, nesting one element per
 * level in projectUseCases.xml.
 */
using System.IO;
using System.Xml.Serialization;
using Habanero.Base;
using Habanero.BO;
using UseCaseManager.BO;
using System.Xml;
using Antlr.StringTemplate;

namespace UseCaseManager.Logic
{
    public static class CreateXml
    {
        public static void WritingFile()
        {
            XmlAttributes attrs = new XmlAttributes();

            // Names the elements "Drop" and "Use Case".
            attrs.XmlElements.Add(new XmlElementAttribute("Drop", typeof(Drop)));
            attrs.XmlElements.Add(new XmlElementAttribute("Use Case", typeof(UseCase)));
            // Creates an overridden class member.
            XmlAttributeOverrides attrOverrides = new XmlAttributeOverrides();

            // Applies the XmlAttributes to the Drop and UseCase members
            // of the business object collections.
            attrOverrides.Add(typeof(BusinessObjectCollection<Drop>), "Drop", attrs);
            // The same XmlAttributes object is registered for both collection types, so each
            // overridden member carries both the Drop and the Use Case element mappings.
            attrOverrides.Add(typeof(BusinessObjectCollection<UseCase>), "UseCase", attrs);

            // Passes the XmlAttributeOverrides to the XmlSerializer 
            // constructor.
            BusinessObjectCollection<Drop> drops = Habanero.BO.Broker.GetBusinessObjectCollection<Drop>(string.Empty, string.Empty);
            BusinessObjectCollection<UseCase> useCases = Habanero.BO.Broker.GetBusinessObjectCollection<UseCase>(string.Empty, string.Empty);


            // Writes to a file named BOs.xml.
            XmlWriter textWriter = XmlWriter.Create("BOs.xml", new XmlWriterSettings { Indent = true });
            try
            {
                // Each collection type gets its own serializer, and both use the same overrides.
                // Building them inside the try lets the finally close the file if construction
                // throws.
                XmlSerializer serializer = new XmlSerializer(typeof(BusinessObjectCollection<Drop>), attrOverrides);
                XmlSerializer serializerUC = new XmlSerializer(typeof(BusinessObjectCollection<UseCase>), attrOverrides);
                // Drops are written first and use cases after them, through the one writer, inside
                // one root element so the file is one XML document.
                textWriter.WriteStartElement("BOs");
                serializer.Serialize(textWriter, drops);
                serializerUC.Serialize(textWriter, useCases);
                textWriter.WriteEndElement();
            }
            finally
            {
                textWriter.Close();
            }
        }

        public static void ProjectUseCases(Project project)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.NewLineOnAttributes = true;
            XmlWriter writer = XmlWriter.Create("projectUseCases.xml", settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("Project");
            writer.WriteAttributeString("Name", project.ProjectName);
            // The output nests Project, then Package, then UseCase with Number, Name and
            // EventTrigger attributes, then a Response element holding one UseCaseStep element per
            // step.
            foreach (Package pack in project.Packages)
            {
                writer.WriteStartElement("Package");
                writer.WriteAttributeString("Name", pack.PackageName);
                foreach (UseCase useCase in pack.UseCases)
                {
                    writer.WriteStartElement("UseCase");
                    writer.WriteAttributeString("Number", useCase.UseCaseNumber.ToString());
                    writer.WriteAttributeString("Name", useCase.UseCaseName);
                    writer.WriteAttributeString("EventTrigger", useCase.Trigger);
                    writer.WriteStartElement("Response");
                    foreach (UseCaseStep step in useCase.UseCaseSteps)
                    {
                        writer.WriteElementString("UseCaseStep", step.StepDescription);
                    }
                    // Closes Response and then UseCase. Both must close here so that the next use
                    // case starts as a sibling inside the same Package.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();

            // Pushes any buffered output to the file before Close releases the writer.
            writer.Flush();
            writer.Close();
        }
    }
}
