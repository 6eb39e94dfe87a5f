/*
 * Converts a project to and from an XML document whose root holds a Header, a Scenarios list and,
 * for standalone projects only, a WaveForms list. Serialize builds the tree with LINQ to XML, and
 * Deserialize reads it back with XmlDocument and XPath, choosing a StandaloneProject or a
 * DatabaseProject from the header's Type attribute. Standalone projects carry their own waveforms,
 * which are rebuilt first so that scenarios can point to them by Guid. Database projects store
 * only a model Guid plus per-scenario waveform Guids and search tags, which are resolved against
 * the model found in the entity repository. A failed load is either logged and returned as null,
 * or reported through the caller's error list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Core.Serializing;
using CalraVia.IRSplit.Core.Validators;
using CalraVia.IRSplit.Core.Resx;

namespace CalraVia.IRSplit.Core.Serializing
{
    /// <summary>
    /// Provides the capability for serializing a project instance into a Xml file and to deserialize it.
    /// </summary>
    internal static class ProjectSerializer
    {
        #region Private Constants
        private const string k_xmlProjectNode = "Project"; 
        /// <summary>
        /// The version attribute is always written as 1.0 on save, but Deserialize never reads it.
        /// </summary>
        private const string k_xmlProjectVerstionAtt = "version"; 

        /// <summary>
        /// Model and Brand are child elements of Header, not of the root, and Deserialize looks for
        /// them under Header.
        /// </summary>
        private const string k_xmlProjectHeaderNode = "Header";
        private const string k_xmlProjectModelNode = "Model";
        private const string k_xmlProjectBrandNode = "Brand";

        private const string k_xmlProjectModelGuidAtt = "Guid";
        private const string k_xmlProjectTypeAtt = "Type";
        private const string k_xmlProjectUseScenariosAtt = "useScenarios";
        /// <summary>
        /// Name is the attribute name on Header, Model and Brand alike. Each value is read from its
        /// own element, so the three never collide.
        /// </summary>
        private const string k_xmlProjectNameAtt = "Name";
        private const string k_xmlProjectAuthorAtt = "Author";
        private const string k_xmlProjectDescriptionAtt = "Description";
        private const string k_xmlProjectModelNameAtt = "Name";
        private const string k_xmlProjectBrandNameAtt = "Name";
        private const string k_xmlProjectBrandGuidAtt = "Guid";
        

        // WaveForms
        private const string k_xmlWavesNode = "WaveForms";
        /// <summary>
        /// Deserialization queries the literal XPath paths WaveForms/WaveForm and
        /// Scenarios/Scenario rather than these constants. Renaming a node here also means changing
        /// those strings.
        /// </summary>
        private const string k_xmlWaveNode = "WaveForm";
        /// <summary>
        /// Holds the on/off segment list in the text form written by SerializationHelper.Serialize
        /// and parsed back by DeserializeSegments.
        /// </summary>
        private const string k_xmlWaveSegmentsAtt = "Segments";
        private const string k_xmlWaveGuidAtt = "Guid";
        private const string k_xmlWaveIdAtt = "Id";
        private const string k_xmlWaveDescAtt = "Description";
        private const string k_xmlWaveCarrierFreqAtt = "CarrierFrequency";
        /// <summary>
        /// Stores the waveform's SegmentsHash, which is passed back as stored to CreateWaveForm on
        /// load.
        /// </summary>
        private const string k_xmlWaveHashAtt = "Hash";

        // Modes
        private const string k_xmlScenariosNode = "Scenarios";
        private const string k_xmlScenarioNode = "Scenario"; 
        /// <summary>
        /// Identifies which of the project's existing scenarios an element describes. On load the
        /// scenario is fetched with GetScenario; it is not created.
        /// </summary>
        private const string k_xmlScenarioIndexAtt = "Index"; 
        private const string k_xmlScenarioDescriptionAtt = "Description";      

        #endregion // Private Constants        

        #region Internal Methods

        /// <summary>
        /// Scenarios are built before the header, and WaveForms is appended after both, so a
        /// standalone file reads Header, Scenarios, WaveForms. Element order does not matter on
        /// load, because Deserialize finds each node by name.
        /// </summary>
        internal static XDocument Serialize(Project project)
        {
            XElement scenariosEl = _SerializeScenarios(project);

            XElement headerEl = _SerializeHeader(project);
            XElement rootEl = new XElement(k_xmlProjectNode, new XAttribute(k_xmlProjectVerstionAtt, "1.0"), headerEl, scenariosEl);

            // Only standalone projects embed waveform definitions; database projects resolve
            // theirs through the model on load.
            if (project.Type == eProjectType.Standalone)
            {
                rootEl.Add(_SerializeWaveForms(project));
            }

            XDocument prjDoc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XComment("Project File"),
                rootEl
                );

            return prjDoc;
        }

        /// <summary>
        /// Returns null in two ways. If the database model is missing, a Critical error is added
        /// and the method returns early. Any exception is logged and yields null with nothing added
        /// to errorList; examples are malformed XML, a missing Header, Model or Brand element, an
        /// unknown Type, or a bad Guid or number. Warnings for unresolved database waveforms can
        /// still be added even when a project is returned.
        /// </summary>
        internal static Project Deserialize(Stream stream, List<Error> errorList)
        {
            Project deserializedProject;

            try
            {
                XmlDocument prjXmlDoc = new XmlDocument(); 
                prjXmlDoc.Load(stream);
                XmlElement rootEl = prjXmlDoc.DocumentElement;

                XmlElement headerEl = (XmlElement)rootEl.SelectSingleNode(k_xmlProjectHeaderNode); 

                string name = headerEl.GetAttribute(k_xmlProjectNameAtt);
                // Enum.Parse throws on text that names no eProjectType value, and the catch below
                // turns that into a null result.
                eProjectType type = (eProjectType)Enum.Parse(typeof(eProjectType), headerEl.GetAttribute(k_xmlProjectTypeAtt));
                
                bool useScenarios;
                string temp = headerEl.GetAttribute(k_xmlProjectUseScenariosAtt); 
                
                // A missing or non-boolean useScenarios value defaults to true. The flag is passed
                // only to DatabaseProject; StandaloneProject is built without it.
                if( !Boolean.TryParse(temp, out useScenarios) ) {
                    useScenarios = true;
                }

                string author = headerEl.GetAttribute(k_xmlProjectAuthorAtt); 
                string description = headerEl.GetAttribute(k_xmlProjectDescriptionAtt);

                XmlElement modelNode = (XmlElement)headerEl.SelectSingleNode(k_xmlProjectModelNode); 
                string modelNameStr = modelNode.GetAttribute(k_xmlProjectModelNameAtt);

                XmlElement brandNode = (XmlElement)headerEl.SelectSingleNode(k_xmlProjectBrandNode);
                string brandNameStr = brandNode.GetAttribute(k_xmlProjectBrandNameAtt);
                
                if(type == eProjectType.Standalone) {
                    // Standalone headers carry no model Guid, so the project is built from its
                    // name, brand name and model name, and its waveforms come entirely from the
                    // file.
                    deserializedProject = new StandaloneProject(name, brandNameStr, modelNameStr);
                    _DeserializeStandalone(rootEl, deserializedProject as StandaloneProject);                
                }
                else {
                    // Only database headers carry a model Guid. If the attribute is missing or
                    // malformed, the Guid constructor throws and the load returns null.
                    Guid modelGuid = new Guid(modelNode.GetAttribute(k_xmlProjectModelGuidAtt));
                    
                    Model model = Singleton<EntityRepository>.Instance.TryGetModel(modelGuid);

                    // remote models can be changed by the user directly on the board.
                    // we must check that the required model to open the ir project is effectively present in the database.
                    if(model == null) {
                        errorList.Add(new Error(eErrorLevel.Critical, Texts.msgDatabaseModelNotFound));
                        return null;
                    }

                    deserializedProject = new DatabaseProject(name, model, useScenarios);
                    _DeserializeDatabaseProject(rootEl, deserializedProject as DatabaseProject, errorList); 
                }        


                // Author and Description are applied after the type-specific loading, so they are
                // set only when that loading did not throw.
                deserializedProject.Author = author;
                deserializedProject.Description = description;
            }
            catch (Exception e)
            {
                Logger.WriteException(e, false);
                deserializedProject = null;
            }

            return deserializedProject;
        }

        #endregion // Internal Methods

        #region Private Methods

        /// <summary>
        /// Restores scenario descriptions and waveform links for a database project. Each
        /// referenced waveform is looked up in the model by Guid first. If that fails and the
        /// stored search tags are not empty, it is looked up by tags. A waveform still not found
        /// adds a Warning naming the scenario index, and the load goes on with the next scenario.
        /// </summary>
        private static void _DeserializeDatabaseProject(XmlElement rootEl, DatabaseProject databaseProject, ICollection<Error> errorList) {
            XmlNodeList scenarios = rootEl.SelectNodes("Scenarios/Scenario");

            foreach (XmlElement scenarioEl in scenarios)
            {
                string desc = scenarioEl.GetAttribute(k_xmlScenarioDescriptionAtt);
                // int.Parse throws on a missing or non-numeric Index, which aborts the whole load
                // through the caller's catch.
                int index = int.Parse(scenarioEl.GetAttribute(k_xmlScenarioIndexAtt));

                Scenario scenario = databaseProject.GetScenario(index);
                scenario.Description = desc;

                XmlElement waveEl = (XmlElement)scenarioEl.SelectSingleNode(k_xmlWaveNode);

                if (waveEl != null)
                {
                    string guidStr = waveEl.GetAttribute(k_xmlWaveGuidAtt);
                    WaveForm wave = databaseProject.Model.TryGetWaveForm(new Guid(guidStr));

                    // guid has not been found, search by search tags.
                    if (wave == null) {
                        XmlElement tagEl = (XmlElement)waveEl.SelectSingleNode("SearchTags");
                        SearchTags tags = SerializationHelper.DeserializeSearchTags(tagEl);

                        if (!tags.IsEmpty)
                        {
                            Model m = (Model)databaseProject.Model;
                            wave = m.TryGetWaveForm(tags);
                        }
                    }

                    // could not find the wave. Add an error and continue with next step.
                    if (wave == null) {
                        string message = string.Format(Texts.msgWaveAssociatedWithScenarioNotFound, scenario.Index);
                        errorList.Add(new Error(eErrorLevel.Warning, message));
                    }

                    // This assignment runs even when the lookup failed, so in that case the
                    // scenario's waveform is set to null.
                    scenario.WaveForm = wave;
                }                
            }
        }

        /// <summary>
        /// Waveforms are read and added to the model before scenarios, because scenario elements
        /// refer to them only by Guid. guidWaveXRef maps each Guid in the file to the waveform
        /// created for it.
        /// </summary>
        private static void _DeserializeStandalone(XmlElement rootEl, StandaloneProject standaloneProject) {

            #region WAVEFORMS DESERIALIZATION

            XmlNodeList waveNodeList = rootEl.SelectNodes("WaveForms/WaveForm");

            // A duplicate waveform Guid in the file makes Dictionary.Add throw, which fails the
            // whole load.
            Dictionary<Guid, WaveForm> guidWaveXRef = new Dictionary<Guid, WaveForm>();

            foreach (XmlElement waveEl in waveNodeList)
            {
                int id = int.Parse(waveEl.GetAttribute(k_xmlWaveIdAtt));
                Guid guid = new Guid(waveEl.GetAttribute(k_xmlWaveGuidAtt));
                string desc = waveEl.GetAttribute(k_xmlWaveDescAtt);
                ushort carrierFreq = ushort.Parse(waveEl.GetAttribute(k_xmlWaveCarrierFreqAtt));
                int hash = int.Parse(waveEl.GetAttribute(k_xmlWaveHashAtt));

                string segmentsValue = waveEl.GetAttribute(k_xmlWaveSegmentsAtt);
                List<OnOffSegment> segments = SerializationHelper.DeserializeSegments(segmentsValue);

                // Standalone files store no search tags, so each rebuilt waveform gets an empty
                // SearchTags set.
                SearchTags tags = new SearchTags();

                // Id, Guid, carrier frequency and hash are passed through as stored, so the
                // scenario Guid references in the same file still match.
                WaveForm tmpWave = standaloneProject.Model.CreateWaveForm(id, guid, carrierFreq, segments, tags, hash);
                tmpWave.Description = desc;

                standaloneProject.Model.AddWaveForm(tmpWave);
                guidWaveXRef.Add(guid, tmpWave);
            }

            #endregion // WAVEFORMS DESERIALIZATION

            #region SCENARIOS DESERIALIZATION

            XmlNodeList scenarios = rootEl.SelectNodes("Scenarios/Scenario");

            foreach (XmlElement scenarioEl in scenarios)
            {
                string desc = scenarioEl.GetAttribute(k_xmlScenarioDescriptionAtt);
                int index = int.Parse(scenarioEl.GetAttribute(k_xmlScenarioIndexAtt));

                Scenario scenario = standaloneProject.GetScenario(index);
                scenario.Description = desc;

                XmlElement waveEl = (XmlElement)scenarioEl.SelectSingleNode(k_xmlWaveNode);

                if (waveEl != null)
                {
                    string guidStr = waveEl.GetAttribute(k_xmlWaveGuidAtt);
                    // The indexer throws KeyNotFoundException when a scenario names a Guid that is
                    // not in the WaveForms section. A dangling reference here fails the whole
                    // load, whereas the database path only adds a warning.
                    WaveForm wave = guidWaveXRef[new Guid(guidStr)];

                    scenario.WaveForm = wave;
                }
            }

            #endregion // SCENARIOS DESERIALIZATION
        }


        /// <summary>
        /// Every header carries Type, useScenarios, Name, Author and Description. Standalone
        /// projects add Model and Brand elements holding names only. Database projects also write
        /// the model Guid, which Deserialize uses to find the model, and the brand Guid.
        /// </summary>
        private static XElement _SerializeHeader(Project project)
        {
            XElement headerEl = new XElement(k_xmlProjectHeaderNode,
                new XAttribute(k_xmlProjectTypeAtt, project.Type.ToString()),
                new XAttribute(k_xmlProjectUseScenariosAtt, project.UseScenarios),
                new XAttribute(k_xmlProjectNameAtt, project.Name),
                new XAttribute(k_xmlProjectAuthorAtt, project.Author),
                new XAttribute(k_xmlProjectDescriptionAtt, project.Description)
            );

            if (project.Type == eProjectType.Standalone)
            {
                headerEl.Add(new XElement(k_xmlProjectModelNode, new XAttribute(k_xmlProjectModelNameAtt, project.Model.Name)));
                headerEl.Add(new XElement(k_xmlProjectBrandNode, new XAttribute(k_xmlProjectBrandNameAtt, project.Model.BrandName)));
            }
            else
            {
                DatabaseProject databaseProject = project as DatabaseProject;
                
                headerEl.Add(new XElement(k_xmlProjectModelNode,
                    new XAttribute(k_xmlProjectModelGuidAtt, project.Model.GUID.ToString()),
                    new XAttribute(k_xmlProjectModelNameAtt, project.Model.Name)
                ));
                
                headerEl.Add(new XElement(k_xmlProjectBrandNode,
                    new XAttribute(k_xmlProjectBrandGuidAtt, databaseProject.Brand.GUID.ToString()),
                    new XAttribute(k_xmlProjectBrandNameAtt, project.Model.BrandName)
                ));
            }
            return headerEl;
        }

        /// <summary>
        /// Returns null for non-standalone projects. Serialize calls it only for standalone ones,
        /// and XElement.Add ignores null content in any case.
        /// </summary>
        private static XElement _SerializeWaveForms(Project project)
        {
            XElement waveElRoot = null;

            if (project.Type == eProjectType.Standalone)
            {
                waveElRoot = new XElement(k_xmlWavesNode);

                foreach (WaveForm waveform in project.Model.WaveForms)
                {
                    // Each waveform is written in full, because in a standalone project this
                    // section is the only place its definition is stored.
                    XElement waveNode = new XElement(k_xmlWaveNode,
                        new XAttribute(k_xmlWaveIdAtt, waveform.Id.ToString()),
                        new XAttribute(k_xmlWaveGuidAtt, waveform.GUID.ToString()),
                        new XAttribute(k_xmlWaveDescAtt, waveform.Description),
                        new XAttribute(k_xmlWaveHashAtt, waveform.SegmentsHash.ToString()),
                        new XAttribute(k_xmlWaveCarrierFreqAtt, waveform.CarrierFrequency.ToString()),
                        new XAttribute(k_xmlWaveSegmentsAtt, SerializationHelper.Serialize(waveform.OnOffSegments)));

                    waveElRoot.Add(waveNode);
                }
            }

            return waveElRoot;
        }

        /// <summary>
        /// Every scenario is written with its index and description. A WaveForm child holding only
        /// the Guid is added when the scenario has a waveform.
        /// </summary>
        private static XElement _SerializeScenarios(Project project)
        {
            XElement scenariosElRoot = new XElement(k_xmlScenariosNode);

            foreach (Scenario scenario in project.Scenarios)
            {
                XElement scenarioEl = new XElement(k_xmlScenarioNode,
                    new XAttribute(k_xmlScenarioIndexAtt, scenario.Index),
                    new XAttribute(k_xmlScenarioDescriptionAtt, scenario.Description)
                );

                WaveForm waveform = scenario.WaveForm;

                if (waveform != null) {
                    XElement waveEl = new XElement(k_xmlWaveNode, 
                        new XAttribute(k_xmlWaveGuidAtt, waveform.GUID.ToString()));
                    scenarioEl.Add(waveEl);

                    // serialize scenario tags only if the model is a database model. 
                    if (project.Model.Type == eModelType.Database) {
                        XElement tagsEl = SerializationHelper.Serialize(waveform.SearchTags);
                        waveEl.Add(tagsEl);
                    }
                }

                scenariosElRoot.Add(scenarioEl);
            }
            return scenariosElRoot;
        }

        #endregion // Private Methods    
    }
}
