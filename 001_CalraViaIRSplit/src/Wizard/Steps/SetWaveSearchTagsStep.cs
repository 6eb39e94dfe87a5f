/*
 * Builds the search tags of a new wave from a description box, a power off check box and four
 * drop-down lists. The constructor fills the mode list once from the model's capabilities.
 * Choosing a mode refills temperature, fan speed and swing from that mode's capability and drops
 * their selections; ticking power off disables the four lists. GetSearchTags reads back either the
 * power tag or the four selected values, and each event handler ends with _OnUIStateChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Resx;
using CalraVia.IRSplit.UI.Common.Wizard;

namespace CalraVia.IRSplit.Wizard.Steps
{
    /// <summary>
    /// Last step of the capture wizards for models whose waves are found by search tags: the user
    /// gives the wave a description and either marks it as the power off command or picks its mode,
    /// temperature, fan speed and swing. The values offered follow the model's mode capabilities,
    /// as the multi capture groups do. Every change raises UIStateChanged.
    /// </summary>
    internal class SetWaveSearchTagsStep : WizardStep
    {
        /// <summary>
        /// A tag value as shown in a combo box.
        /// </summary>
        private class TagValueItem
        {
            /// <summary>
            /// Read back by GetSearchTags through a cast of the combo box's SelectedItem.
            /// </summary>
            internal readonly TagValue Value;
            private readonly string m_text;

            internal TagValueItem(TagValue value)
            {
                // The display text is worked out once here; ToString returns it unchanged.
                Value = value;
                // Temperatures read as in the waves list: "24 Celsius degrees", or the invalid text.
                if (value.IsInvalid)
                    m_text = Texts.txtTemperatureInvalidValue;
                else if (value.Type.Id == eTagTypeId.Temperature)
                    m_text = value + " " + Texts.txtCelsiusUnitLabel;
                else
                    m_text = value.ToString();
            }

            public override string ToString()
            {
                return m_text;
            }
        }

        /// <summary>
        /// Used twice: for the mode list in the constructor, and to look up the selected mode's
        /// capability in _PopulateModeDependentValues.
        /// </summary>
        private readonly IModel m_model;

        internal SetWaveSearchTagsStep(IModel model)
        {
            Check.ValidateNotNullPrecondition(model);

            m_model = model;
            InitializeComponent();

            // Only the modes the model has enabled can be chosen; the other lists follow the mode.
            var modeType = Singleton<TagTypeRepository>.Instance[eTagTypeId.Mode];
            // No mode is selected after this loop, so the other three lists stay empty until the
            // user picks one.
            foreach (ModeCapability modeCap in m_model.ModeCapabilities)
            {
                if (modeCap.IsEnabled && !modeCap.IsDeprecated)
                {
                    // The capability id is cast to int here and read back as eModeId from the
                    // literal id in _PopulateModeDependentValues, so the mode literal ids must
                    // equal the eModeId values.
                    cbMode.Items.Add(new TagValueItem(modeType.CreateValue((int)modeCap.Id)));
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the new wave.
        /// </summary>
        public string WaveDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        /// <summary>
        /// Returns the search tags chosen by the user: the power tag alone for the power off
        /// command, otherwise mode, temperature, fan speed and swing.
        /// </summary>
        /// <exception cref="ViolatedPreconditionException">a value is still missing.</exception>
        public SearchTags GetSearchTags()
        {
            var searchTags = new SearchTags();
            // Power off takes precedence: the four lists are ignored even if they hold selections,
            // and the result holds this one tag.
            if (chkPowerOff.Checked)
            {
                TagType powerType = Singleton<TagTypeRepository>.Instance[eTagTypeId.Power];
                searchTags.AddTag(powerType, powerType.CreateValue((int)ePowerState.Off));
                return searchTags;
            }

            foreach (ComboBox comboBox in new[] { cbMode, cbTemperature, cbFanSpeed, cbSwing })
            {
                // Fails on the first list with no selection. Every mode change empties the other
                // three lists, so they must be chosen again, even a temperature list whose only
                // entry is the invalid value.
                Check.ValidatePrecondition(comboBox.SelectedItem != null, "Search tags are incomplete");
                // Every item put into these lists is a TagValueItem, which this cast relies on.
                TagValue value = ((TagValueItem)comboBox.SelectedItem).Value;
                searchTags.AddTag(value.Type, value);
            }
            return searchTags;
        }

        /// <summary>
        /// Fills temperature, fan speed and swing with the values the selected mode allows, as
        /// MultiCaptureGroupsFactory does; a mode without set point takes the invalid temperature.
        /// </summary>
        private void _PopulateModeDependentValues()
        {
            // Clearing first means a new mode never keeps the previous mode's values; with no mode
            // selected, all three lists stay empty.
            cbTemperature.Items.Clear();
            cbFanSpeed.Items.Clear();
            cbSwing.Items.Clear();
            if (cbMode.SelectedItem == null)
            {
                return;
            }

            var repository = Singleton<TagTypeRepository>.Instance;
            var modeValue = (EnumTagValue)((TagValueItem)cbMode.SelectedItem).Value;
            ModeCapability modeCap = m_model.ModeCapabilities[(eModeId)modeValue.TagLiteral.Id];

            TagType temperatureType = repository[eTagTypeId.Temperature];
            if (modeCap.TemperatureSetpointAvailable)
            {
                foreach (decimal temperature in modeCap.GetAllowedTemperatures())
                {
                    cbTemperature.Items.Add(new TagValueItem(temperatureType.CreateValue(temperature)));
                }
            }
            else
            {
                // The single entry is the invalid temperature, shown as
                // Texts.txtTemperatureInvalidValue.
                cbTemperature.Items.Add(new TagValueItem(temperatureType.InvalidValue));
            }

            var fanSpeedType = (EnumTagType)repository[eTagTypeId.FanSpeed];
            // Walks every fan speed literal and keeps those the mode supports, so the list follows
            // literal order. Each literal id is cast to eFanSpeed, so the two must share their
            // numbers.
            foreach (TagLiteral literal in fanSpeedType.Literals)
            {
                if (modeCap.IsFanSpeedSupported((eFanSpeed)literal.Id))
                {
                    cbFanSpeed.Items.Add(new TagValueItem(fanSpeedType.CreateValue(literal.Id)));
                }
            }

            TagType swingType = repository[eTagTypeId.Swing];
            // Off is always offered and On only when the mode has swing, so a mode without swing
            // yields exactly one entry.
            cbSwing.Items.Add(new TagValueItem(swingType.CreateValue((int)eSwingStatus.Off)));
            if (modeCap.SwingAvailable)
            {
                cbSwing.Items.Add(new TagValueItem(swingType.CreateValue((int)eSwingStatus.On)));
            }
        }

        private void _Handle_CbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            _PopulateModeDependentValues();
            _OnUIStateChanged();
        }

        private void _Handle_ChkPowerOff_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the panel greys out the four lists but keeps their selections, which come
            // back when the box is unticked.
            tableLayoutPanel1.Enabled = !chkPowerOff.Checked;
            _OnUIStateChanged();
        }

        private void _Handle_Input_Changed(object sender, EventArgs e)
        {
            _OnUIStateChanged();
        }

        #region Component Designer generated code

        private Label lbTitle;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lbDescription;
        private TextBox txtDescription;
        private CheckBox chkPowerOff;
        private ComboBox cbMode;
        private ComboBox cbTemperature;
        private ComboBox cbFanSpeed;
        private ComboBox cbSwing;

        private static void _AddRow(TableLayoutPanel panel, string caption, Control control, int row)
        {
            var label = new Label();
            label.Anchor = AnchorStyles.Left;
            label.AutoSize = true;
            label.Text = caption + ":";
            control.Dock = DockStyle.Fill;
            panel.Controls.Add(label, 0, row);
            panel.Controls.Add(control, 1, row);
        }

        /// <summary>
        /// DropDownList stops typing, so SelectedItem is either one of the added items or null.
        /// </summary>
        private static ComboBox _CreateComboBox(string name)
        {
            var comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Name = name;
            return comboBox;
        }

        private static TableLayoutPanel _CreateTable(string name, int rowCount)
        {
            var panel = new TableLayoutPanel();
            panel.ColumnCount = 2;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.Dock = DockStyle.Top;
            // 30 pixels per row: 120 for the four tag rows, 30 for the description row.
            panel.Height = 30 * rowCount;
            panel.Name = name;
            panel.RowCount = rowCount;
            return panel;
        }

        /// <summary>
        /// Controls are added in reverse of their on-screen order. With top docking the last one
        /// added sits highest, so from the top they read: title, description, power off box, tag
        /// lists.
        /// </summary>
        private void InitializeComponent()
        {
            lbTitle = new Label();
            tableLayoutPanel2 = _CreateTable("tableLayoutPanel2", 1);
            lbDescription = new Label();
            txtDescription = new TextBox();
            chkPowerOff = new CheckBox();
            tableLayoutPanel1 = _CreateTable("tableLayoutPanel1", 4);
            cbMode = _CreateComboBox("cbMode");
            cbTemperature = _CreateComboBox("cbTemperature");
            cbFanSpeed = _CreateComboBox("cbFanSpeed");
            cbSwing = _CreateComboBox("cbSwing");
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Font = new Font(Font, FontStyle.Bold);
            lbTitle.Height = 30;
            lbTitle.Name = "lbTitle";
            lbTitle.Text = "Set the search tags of the new wave";
            // 
            // tableLayoutPanel2
            // 
            txtDescription.Name = "txtDescription";
            txtDescription.TextChanged += _Handle_Input_Changed;
            _AddRow(tableLayoutPanel2, "Description", txtDescription, 0);
            // 
            // chkPowerOff
            // 
            chkPowerOff.Dock = DockStyle.Top;
            chkPowerOff.Name = "chkPowerOff";
            chkPowerOff.Text = EntitiesTexts.tagTypePower + ": " + EntitiesTexts.literalPowerOff;
            chkPowerOff.CheckedChanged += _Handle_ChkPowerOff_CheckedChanged;
            // 
            // tableLayoutPanel1
            // 
            _AddRow(tableLayoutPanel1, EntitiesTexts.tagTypeMode, cbMode, 0);
            _AddRow(tableLayoutPanel1, EntitiesTexts.tagTypeTemperature, cbTemperature, 1);
            _AddRow(tableLayoutPanel1, EntitiesTexts.tagTypeFanSpeed, cbFanSpeed, 2);
            _AddRow(tableLayoutPanel1, EntitiesTexts.tagTypeSwing, cbSwing, 3);
            cbMode.SelectedIndexChanged += _Handle_CbMode_SelectedIndexChanged;
            cbTemperature.SelectedIndexChanged += _Handle_Input_Changed;
            cbFanSpeed.SelectedIndexChanged += _Handle_Input_Changed;
            cbSwing.SelectedIndexChanged += _Handle_Input_Changed;
            // 
            // SetWaveSearchTagsStep
            // 
            Controls.Add(tableLayoutPanel1);
            Controls.Add(chkPowerOff);
            Controls.Add(tableLayoutPanel2);
            Controls.Add(lbTitle);
            Name = "SetWaveSearchTagsStep";
            Padding = new Padding(10);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
