/*
 * For every enabled, non-deprecated mode of a model, enumerates the combinations of swing, fan
 * speed and temperature that the mode's capability allows. Combinations with no existing wave are
 * grouped into MultiCaptureGroups. Per mode, the three tag types are ordered by how many values
 * they allow: the two smaller ones drive the outer loops and the largest one varies inside each
 * group. Runs longer than five are cut with Split(5), and DatabaseModelValidator uses the result
 * to report missing commands.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit.Core.WaveCapture
{
    public static class MultiCaptureGroupsFactory
    {
        /// <summary>
        /// Pairs a tag type with the values one mode allows for it, kept in insertion order;
        /// AddValue rejects null, values of another type and duplicates, the last check relying on
        /// TagValue equality.
        /// </summary>
        private class TagTypeInfo
        {
            private readonly TagType m_tagType;
            private readonly List<TagValue> m_possibleValues = new List<TagValue>();

            public TagTypeInfo(TagType tagType)
            {
                m_tagType = tagType;
            }

            internal void AddValue(TagValue tagValue)
            {
                Check.ValidateNotNullPrecondition(tagValue);
                Check.ValidatePrecondition(tagValue.Type == TagType);
                Check.ValidatePrecondition(!m_possibleValues.Contains(tagValue));
                m_possibleValues.Add(tagValue);
            }

            internal ReadOnlyCollection<TagValue> PossibleValues
            {
                get
                {
                    return new ReadOnlyCollection<TagValue>(m_possibleValues);
                }
            }

            internal TagType TagType
            {
                get
                {
                    return m_tagType;
                }
            }

            public override string ToString()
            {
                return TagType.ToString();
            }
        }

        /// <summary>
        /// Swing always gets Off, and On only when swing is available. Fan speed gets each literal
        /// the mode supports. Temperature gets every allowed setpoint, or the single invalid value
        /// when setpoints are unavailable. If the mode supports no fan speed, that list is empty
        /// and the mode yields no groups.
        /// </summary>
        private static ReadOnlyCollection<TagTypeInfo> _CreateTypeInfos(ModeCapability modeCap)
        {
            var tagTypeRepos = Singleton<TagTypeRepository>.Instance;
            var tagTypeInfos = new List<TagTypeInfo>();

            var swingType = tagTypeRepos[eTagTypeId.Swing];
            var swingInfo = new TagTypeInfo(swingType);
            tagTypeInfos.Add(swingInfo);
            swingInfo.AddValue(swingType.CreateValue((int)eSwingStatus.Off));
            if (modeCap.SwingAvailable) { swingInfo.AddValue(swingType.CreateValue((int)eSwingStatus.On)); }

            var fanSpeedType = (EnumTagType)tagTypeRepos[eTagTypeId.FanSpeed];
            var fanSpeedInfo = new TagTypeInfo(fanSpeedType);
            tagTypeInfos.Add(fanSpeedInfo);
            foreach (var literal in fanSpeedType.Literals)
            {
                var val = (eFanSpeed)literal.Id;
                if (modeCap.IsFanSpeedSupported(val))
                {
                    fanSpeedInfo.AddValue(fanSpeedType.CreateValue(literal.Id));
                }
            }

            var tempDegType = (NumericTagType)tagTypeRepos[eTagTypeId.Temperature];
            var tempInfo = new TagTypeInfo(tempDegType);
            tagTypeInfos.Add(tempInfo);
            if (modeCap.TemperatureSetpointAvailable)
            {
                foreach (decimal val in modeCap.GetAllowedTemperatures())
                {
                    tempInfo.AddValue(tempDegType.CreateValue(val));
                }
            }
            else
            {
                tempInfo.AddValue(tempDegType.InvalidValue);
            }

            // sorting infos in order to maximize multicapture...
            tagTypeInfos.Sort((TagTypeInfo x, TagTypeInfo y) => x.PossibleValues.Count.CompareTo(y.PossibleValues.Count));
            // After the ascending sort by value count, index 2 holds the type with the most
            // values: swing 2, fan 3 and temperature 15 give 2×3 outer pairs with runs of 15
            // temperatures. List.Sort is unstable, so types with equal counts may come out in
            // either order.
            return new ReadOnlyCollection<TagTypeInfo>(tagTypeInfos);
        }

        private static List<MultiCaptureGroup> _CreateMultiCaptureGroups(Model model, ModeCapability modeCap)
        {
            var tagTypeRepos = Singleton<TagTypeRepository>.Instance;
            var groups = new List<MultiCaptureGroup>();

            TagType modeTagType = tagTypeRepos[eTagTypeId.Mode];
            // The mode tag is the same for every combination built for this capability.
            var modeValue = (EnumTagValue)modeTagType.CreateValue((int)modeCap.Id);

            ReadOnlyCollection<TagTypeInfo> typeInfos = _CreateTypeInfos(modeCap);

            // Each pair of outer values starts a new run, and the inner loop builds the full
            // four-tag combination for every value of the largest type.
            foreach (var td0 in typeInfos[0].PossibleValues)
            {
                foreach (var td1 in typeInfos[1].PossibleValues)
                {
                    bool holeExists = false;
                    var tags = new List<SearchTags>();
                    foreach (var td2 in typeInfos[2].PossibleValues)
                    {
                        var sTags = new SearchTags();
                        sTags.AddTag(modeTagType, modeValue);
                        sTags.AddTag(typeInfos[0].TagType, td0);
                        sTags.AddTag(typeInfos[1].TagType, td1);
                        sTags.AddTag(typeInfos[2].TagType, td2);
                        // A combination that already has a wave is dropped and only marks the run
                        // as having a hole, so a group can skip values in the middle: temperatures
                        // 18 to 22 with 20 captured give one group 18, 19, 21, 22 with HolesExists
                        // true.
                        bool exists = model.TryGetWaveForm(sTags) != null;
                        if (!exists)
                        {
                            tags.Add(sTags);
                        }
                        else
                        {
                            holeExists = true;
                        }
                    }
                    // A run whose every combination already exists produces no group.
                    if (tags.Count > 0)
                    {
                        // Every sub-group cut from a long run gets the whole run's hole flag, even
                        // when its own values are contiguous.
                        if (tags.Count > 5)
                        {
                            foreach (var subGroup in tags.Split(5))
                            {
                                groups.Add(new MultiCaptureGroup(subGroup, typeInfos[2].TagType, holeExists));
                            }
                        }
                        else
                        {
                            groups.Add(new MultiCaptureGroup(tags, typeInfos[2].TagType, holeExists));
                        }
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Disabled or deprecated modes are skipped, and groups are appended mode by mode in the
        /// order ModeCapabilities enumerates them.
        /// </summary>
        public static ReadOnlyCollection<MultiCaptureGroup> CreateMultiCaptureGroups(Model model)
        {
            var allGroups = new List<MultiCaptureGroup>();
            ModeCapabilities modeCaps = model.ModeCapabilities;
            foreach (var modeCap in modeCaps)
            {
                if (modeCap.IsDeprecated || !modeCap.IsEnabled) { continue; }
                var groupsByMode = _CreateMultiCaptureGroups(model, modeCap);
                allGroups.AddRange(groupsByMode);
            }
            return new ReadOnlyCollection<MultiCaptureGroup>(allGroups);
        }
    }
}
