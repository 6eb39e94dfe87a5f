/*
 * Writes one model to an XML file and reads such a file back as an ExportedModel. The file has an
 * Export root with a Version attribute and one Model element. That element carries Guid, Name and
 * SourceDbType and holds Brand, ModeCaps and Waves children. Writing builds the tree with LINQ to
 * XML; reading loads it with XmlDocument and selects elements by path. Numbers, booleans, segments
 * and search tags pass through SerializationHelper in both directions, so its write and read
 * formats must agree. Deserialize logs any failure and returns null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Core.Exporting;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.Serializing
{
    internal static class ExportedModelSerializer
    {
        private const string k_rootElem = "Export";
        private const string k_versionAtt = "Version";
        private const string k_versionValue = "1.0";
        private const string k_modelElem = "Model";
        private const string k_modelGuidAtt = "Guid";
        private const string k_modelNameAtt = "Name";
        private const string k_brandNameAtt = "Name";
        private const string k_brandGuidAtt = "Guid";
        private const string k_brandElem = "Brand";

        private const string k_waveSegmentsAtt = "Segments";
        private const string k_waveHashAtt = "Hash";
        private const string k_waveCarrierFreqAtt = "CarrierFreq";
        private const string k_waveDescAtt = "Desc";        
        private const string k_waveGuidAtt = "Guid";
        private const string k_wavesElem = "Waves";
        /// <summary>
        /// Each wave item uses the same element name as its container, and reading selects children
        /// by this constant. Changing it alone would stop existing files from loading.
        /// </summary>
        private const string k_waveElem = "Waves";

        private const string k_modeCapIdAtt = "Id";
        private const string k_modeCapSwingAvailableAtt = "SwingAvailable";
        private const string k_modeCapFanSlowSpeedAvailableAtt = "FanSlowSpeedAvailable";
        private const string k_modeCapFanSilentAvailableAtt = "FanSilentAvailable";
        private const string k_modeCapFanHighSpeedAvailableAtt = "FanHighSpeedAvailable";
        private const string k_modeCapFanAutoAvailableAtt = "FanAutoAvailable";
        private const string k_modeCapFanMediumAvailableAtt = "FanMediumAvailable";
        private const string k_modeCapLowTempAtt = "LowTemp";
        private const string k_modeCapHighTempAtt = "HighTemp";
        private const string k_modeCapTempAvailableAtt = "TempAvailable";
        private const string k_modeCapHalfDegreeAtt = "HalfDegree";
        private const string k_modeCapEnabledAtt = "Enabled";
        private const string k_modeCapElem = "ModeCap";
        private const string k_modeCapsElem = "ModeCaps";

        private const string k_sourceDbTypeAtt = "SourceDbType";

        private static XElement _SerializeBrand(IModel model)
        {
            // The cast throws InvalidCastException if the IModel is not a Model, because only that
            // class exposes the brand.
            Model modelObj = (Model)model;
            Brand brand = modelObj.Brand;

            return new XElement(k_brandElem,
                    new XAttribute(k_brandNameAtt, brand.Name),
                    new XAttribute(k_brandGuidAtt, brand.GUID.ToString()));
        }

        private static XElement _SerializeModel(IModel model, eDatabaseType databaseType)
        {
            // SourceDbType is written as the enum's name text, which Enum.Parse in Deserialize
            // reads back. A null model name or description makes the XAttribute constructor throw
            // ArgumentNullException.
            XElement modelElem = new XElement(k_modelElem,
                    new XAttribute(k_modelGuidAtt, model.GUID.ToString()),
                    new XAttribute(k_modelNameAtt, model.Name),
                    new XAttribute(k_sourceDbTypeAtt, databaseType),
                    _SerializeBrand(model),
                    _SerializeModeCaps(model),
                    _SerializeWaves(model));

            return modelElem;
        }

        private static XElement _SerializeWaves(IModel model)
        {
            XElement wavesElem = new XElement(k_wavesElem);

            foreach (WaveForm waveForm in model.WaveForms)
            {
                // The last argument appends SerializationHelper's search-tag element as a child.
                // Reading looks for a child named SearchTags, so the helper's output must use that
                // name.
                wavesElem.Add(new XElement(k_waveElem,
                                    new XAttribute(k_waveGuidAtt, waveForm.GUID.ToString()),
                                    new XAttribute(k_waveDescAtt, waveForm.Description),
                                    new XAttribute(k_waveCarrierFreqAtt, SerializationHelper.Serialize(waveForm.CarrierFrequency)),
                                    new XAttribute(k_waveHashAtt, SerializationHelper.Serialize(waveForm.SegmentsHash)),
                                    new XAttribute(k_waveSegmentsAtt, SerializationHelper.Serialize(waveForm.OnOffSegments)),
                                    SerializationHelper.Serialize(waveForm.SearchTags)));
            }
            return wavesElem;
        }

        private static XElement _SerializeModeCaps(IModel model)
        {
            XElement modeCapsElem = new XElement(k_modeCapsElem);
            foreach (ModeCapability modeCap in model.ModeCapabilities)
            {                                
                modeCapsElem.Add(
                    new XElement(k_modeCapElem, 
                        new XAttribute(k_modeCapIdAtt, (int)modeCap.Id),
                        new XAttribute(k_modeCapEnabledAtt, SerializationHelper.Serialize(modeCap.IsEnabled)),
                        new XAttribute(k_modeCapHalfDegreeAtt, SerializationHelper.Serialize(modeCap.HalfDegree)),
                        new XAttribute(k_modeCapTempAvailableAtt, SerializationHelper.Serialize(modeCap.TemperatureSetpointAvailable)),
                        new XAttribute(k_modeCapHighTempAtt, SerializationHelper.Serialize(modeCap.HighestTemperature)),
                        new XAttribute(k_modeCapLowTempAtt, SerializationHelper.Serialize(modeCap.LowestTemperature)),
                        new XAttribute(k_modeCapFanAutoAvailableAtt, SerializationHelper.Serialize(modeCap.FanAutoAvailable)),
                        new XAttribute(k_modeCapFanHighSpeedAvailableAtt, SerializationHelper.Serialize(modeCap.FanHighSpeedAvailable)),
                        new XAttribute(k_modeCapFanSilentAvailableAtt, SerializationHelper.Serialize(modeCap.FanSilentAvailable)),
                        new XAttribute(k_modeCapFanSlowSpeedAvailableAtt, SerializationHelper.Serialize(modeCap.FanSlowSpeedAvailable)),
                        new XAttribute(k_modeCapFanMediumAvailableAtt, SerializationHelper.Serialize(modeCap.FanMediumAvailable)),
                        new XAttribute(k_modeCapSwingAvailableAtt, SerializationHelper.Serialize(modeCap.SwingAvailable))
                        )
                    );
            }
            return modeCapsElem;
        }

        private static IEnumerable<ExportedWave> _DeserializeWaves(XmlElement wavesElem)
        {
            List<ExportedWave> exportedWaves = new List<ExportedWave>(); 
            
            // Only direct children with the wave element name are selected, and each one becomes
            // one ExportedWave in document order.
            foreach (XmlElement waveNode in wavesElem.SelectNodes(k_waveElem))
            {
                string guid = waveNode.GetAttribute(k_waveGuidAtt);
                string segments = waveNode.GetAttribute(k_waveSegmentsAtt);
                // A value outside 0 to 65535, or a missing attribute, throws here, and the outer
                // catch in Deserialize turns that into a null result.
                UInt16 carrierFreq = UInt16.Parse(waveNode.GetAttribute(k_waveCarrierFreqAtt));
                int hash = int.Parse(waveNode.GetAttribute(k_waveHashAtt));
                string description = waveNode.GetAttribute(k_waveDescAtt);
                // The search-tag element is read from a child named SearchTags.
                SearchTags searchTags = SerializationHelper.DeserializeSearchTags((XmlElement)waveNode.SelectSingleNode("SearchTags"));

                List<OnOffSegment> onOffSegments = SerializationHelper.DeserializeSegments(segments);
                // GetAttribute gives an empty string for a missing attribute, and new Guid then
                // throws FormatException, so a wave without a Guid fails the whole load.
                ExportedWave exportedWave = new ExportedWave(new Guid(guid), 
                                                 description, 
                                                 carrierFreq, 
                                                 hash, 
                                                 onOffSegments,
                                                 searchTags);

                exportedWaves.Add(exportedWave);
            }

            return exportedWaves;
        }

        private static ExportedBrand _DeserializeBrand(XmlElement brandElem)
        {            
            string name = brandElem.GetAttribute(k_brandNameAtt);
            string guid = brandElem.GetAttribute(k_brandGuidAtt);

            // As with waves, a missing or malformed Guid throws FormatException and the whole file
            // fails to load.
            return new ExportedBrand(name, new Guid(guid));   
        }

        private static IEnumerable<ExportedModeCapability> _DeserializeModeCaps(XmlElement modeCapsElem)
        {
            List<ExportedModeCapability> exportedModeCaps = new List<ExportedModeCapability>();

            foreach (XmlElement modeCapNode in modeCapsElem.SelectNodes(k_modeCapElem))
            {
                // The integer Id is passed on unchanged; no check is made that it matches a
                // defined capability.
                int id = int.Parse(modeCapNode.GetAttribute(k_modeCapIdAtt));
                bool enabled = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapEnabledAtt));
                bool temperatureSetpointAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapTempAvailableAtt));
                // The high and low temperatures must round-trip in the format
                // SerializationHelper.Serialize writes.
                decimal lowestTemperature = SerializationHelper.DeserializeDecimal(modeCapNode.GetAttribute(k_modeCapLowTempAtt));
                decimal highestTemperature = SerializationHelper.DeserializeDecimal(modeCapNode.GetAttribute(k_modeCapHighTempAtt));
                bool halfDegree = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapHalfDegreeAtt));
                bool swingAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapSwingAvailableAtt));                
                bool fanAutoAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapFanAutoAvailableAtt));
                bool fanSlowSpeedAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapFanSlowSpeedAvailableAtt));
                bool fanSilentAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapFanSilentAvailableAtt));
                bool fanHighSpeedAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapFanHighSpeedAvailableAtt));
                bool fanMediumAvailable = SerializationHelper.DeserializeBool(modeCapNode.GetAttribute(k_modeCapFanMediumAvailableAtt));      

                ExportedModeCapability currentExportedModeCap = new ExportedModeCapability(id,
                                                                                           enabled,
                                                                                           temperatureSetpointAvailable,
                                                                                           lowestTemperature, 
                                                                                           highestTemperature,
                                                                                           halfDegree,
                                                                                           fanSlowSpeedAvailable,
                                                                                           fanSilentAvailable,
                                                                                           fanHighSpeedAvailable,
                                                                                           fanAutoAvailable,
                                                                                           fanMediumAvailable,
                                                                                           swingAvailable);                
                exportedModeCaps.Add(currentExportedModeCap);
            }

            return exportedModeCaps;
        }

        internal static void Serialize(IModel model, string fileName, eDatabaseType sourceDatabaseType)
        {
            XDocument xDoc = new XDocument(
                new XDeclaration(k_versionValue, "utf-8", "yes"));
            XElement root = new XElement(k_rootElem, new XAttribute(k_versionAtt, k_versionValue));            
            root.Add(_SerializeModel(model, sourceDatabaseType));
            xDoc.Add(root);            
            // Save overwrites any existing file with that name.
            xDoc.Save(fileName);
        }

        internal static ExportedModel Deserialize(string fileName)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external entities or DTDs the file refers to are not fetched
                // while loading.
                xDoc.XmlResolver = null;
                xDoc.Load(fileName);

                // The path selects the first Model under the Export root. If either is missing,
                // the null result causes an exception inside the try, so the method returns null.
                // The Version attribute is never checked when reading.
                XmlElement modelElem = (XmlElement)xDoc.SelectSingleNode(k_rootElem + "/" + k_modelElem);                
                
                ExportedBrand modelBrand = _DeserializeBrand((XmlElement)modelElem.SelectSingleNode(k_brandElem));
                IEnumerable<ExportedWave> modelWaves  = _DeserializeWaves((XmlElement)modelElem.SelectSingleNode(k_wavesElem));
                IEnumerable<ExportedModeCapability> modelModeCaps = _DeserializeModeCaps((XmlElement)modelElem.SelectSingleNode(k_modeCapsElem));

                string modelGuid = modelElem.GetAttribute(k_modelGuidAtt);
                string modelName = modelElem.GetAttribute(k_modelNameAtt);
                string sourceDatabaseType = modelElem.GetAttribute(k_sourceDbTypeAtt);

                    //Se non otteniamo nulla è perchè è precedente l'inerimento del db di origine.
                    //In questo caso assumiamo sia un user se ci sono attributi di ricerca altrimenti standard
                eDatabaseType modelSourceDatabase;
                try
                {
                    // A missing attribute comes back as an empty string, so Enum.Parse throws
                    // ArgumentException and the fallback applies. A numeric string parses without
                    // error even if it matches no defined member.
                    modelSourceDatabase = (eDatabaseType)Enum.Parse(typeof(eDatabaseType), sourceDatabaseType);
                }
                catch (Exception)
                {
                    // For example, two waves with empty tags and one with tags give
                    // InstallerPersonal, while all empty gives CalraViaPublic. modelWaves is an
                    // already built list, so this does not reparse the XML.
                    bool someSearchAttribute = modelWaves.Any(w => !w.SearchTags.IsEmpty);
                    modelSourceDatabase = someSearchAttribute ? eDatabaseType.InstallerPersonal : eDatabaseType.CalraViaPublic;
                }                                

                return new ExportedModel(modelName, new Guid(modelGuid), modelBrand, modelWaves, modelModeCaps, modelSourceDatabase);
            }
            catch (Exception ex)
            {
                // Callers must handle a null result for any missing element, bad value or I/O
                // error.
                Logger.WriteException(ex, false);
                return null;
            }            
        }
    }
}
