/*
 * Edits a device's signal filter in a property grid through a drop-down checklist, and draws the
 * value's logo as its thumbnail. EditValue finds the owning filter through the edited instance's
 * OwnerFilter property. It adds one checkbox row for each signal kind that filter allows, and
 * pre-checks the rows whose flag is set on the current value. When the drop-down closes, it reads
 * the check states back into eight flags and returns a new DaqFilter. Every property (OwnerFilter,
 * the Allow* flags, CompanyLogo) is read by reflection, so the runtime types must expose
 * properties with exactly those names.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Represents an editor for the <see cref="RentaZa.TracerDAQ.Instruments.DaqDevice.DaqFilter"/> property.
    /// </summary>
    /// <remarks>This class is designed for internal use only.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DaqFilterEditor : UITypeEditor
    {
        /// <summary>
        /// Reassigned at the start of every EditValue call that gets past the null checks, and only
        /// used within that call.
        /// </summary>
        IWindowsFormsEditorService editorService;

        /// <summary>
        /// Initializes a new instance of the DaqFilterEditor class.
        /// </summary>
        public DaqFilterEditor()
        {

        }


        /// <summary>
        /// Gets the editor style used by <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown makes the grid show an arrow button, and EditValue then shows the checklist
            // through DropDownControl.
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Gets a value indicating whether the editor draws the representation of an object. 
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call PaintValue to draw a small image beside the value
            // text.
            return true;
        }


        /// <summary>
        /// Paints a representation of the value of an object using the specified 
        /// <see cref="T:System.Drawing.Design.PaintValueEventArgs"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override void PaintValue(PaintValueEventArgs e)
        {
            //Draw the logo
            if (e == null)
            {
                // With no event arguments there is no surface or value to draw, so nothing is
                // painted.
                return;
            }

            // The logo comes from the value's own CompanyLogo property, looked up by reflection on
            // its runtime type, and is cast to Image below.
            object logo = e.Value.GetType().GetProperty("CompanyLogo").GetValue(e.Value, null); 
            // The image is stretched to fill the whole thumbnail rectangle the grid supplies,
            // whatever its own size.
            e.Graphics.DrawImage((Image)logo, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
        }

        
        /// <summary>
        /// Edits the specified object's value using the editor style indicated by 
        /// <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/>.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If any argument is null, nothing is edited and the original value is returned
            // unchanged at the end.
            if (context != null && provider != null && value != null)
            {
                // Without the Windows Forms editor service no drop-down can be shown, so the
                // original value is returned.
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                //Set up the dropdown list box template
                if (editorService != null)
                {
                    //Get the parent device
                    object pContext = context.Instance;
                    // The owner's filter decides which kinds are offered at all: a kind it
                    // disallows gets no row and can't be turned on here.
                    object pFilter = pContext.GetType().GetProperty("OwnerFilter").GetValue(pContext, null);

                    //Set the header, scrollers, and borders
                    ListView listBox = new ListView();
                    // Holds the label of each row in the same order as listBox.Items, so a label's
                    // index in this list is its row index in the list view; both lists must always
                    // be appended together.
                    List<string> signalNames = new List<string>();
                    listBox.BorderStyle = BorderStyle.None;
                    listBox.CheckBoxes = true;
                    listBox.View = View.Details;
                    listBox.HeaderStyle = ColumnHeaderStyle.None;
                    // A single header-less column 500 pixels wide with label wrapping and
                    // scrolling off makes the ListView behave as a plain checklist; its height is
                    // set after the rows are added.
                    listBox.Columns.Add(new ColumnHeader());
                    listBox.Columns[0].Width = 500;
                    listBox.LabelWrap = false;
                    listBox.Scrollable = false;

                    //Configure AI
                    if ((bool)pFilter.GetType().GetProperty("AllowAI").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Analog Input");
                        signalNames.Add("Analog Input");
                        if ((bool)value.GetType().GetProperty("AllowAI").GetValue(value, null))
                        {
                            // The row just appended is the last one, so its index is
                            // signalNames.Count - 1. For example, if only AI and DI are allowed,
                            // AI is row 0 and DI is row 1.
                            listBox.Items[signalNames.Count - 1].Checked = true; 
                        }
                    }

                    //Configure TI
                    if ((bool)pFilter.GetType().GetProperty("AllowTI").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Temperature Input");
                        signalNames.Add("Temperature Input");
                        if ((bool)value.GetType().GetProperty("AllowTI").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure DI
                    if ((bool)pFilter.GetType().GetProperty("AllowDI").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Digital Input");
                        signalNames.Add("Digital Input");
                        if ((bool)value.GetType().GetProperty("AllowDI").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure CI
                    if ((bool)pFilter.GetType().GetProperty("AllowCI").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Counter Input");
                        signalNames.Add("Counter Input");
                        if ((bool)value.GetType().GetProperty("AllowCI").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure AO
                    if ((bool)pFilter.GetType().GetProperty("AllowAO").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Analog Output");
                        signalNames.Add("Analog Output");
                        if ((bool)value.GetType().GetProperty("AllowAO").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure DO
                    if ((bool)pFilter.GetType().GetProperty("AllowDO").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Digital Output");
                        signalNames.Add("Digital Output");
                        if ((bool)value.GetType().GetProperty("AllowDO").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure CO
                    if ((bool)pFilter.GetType().GetProperty("AllowCO").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Counter Output");
                        signalNames.Add("Counter Output");
                        if ((bool)value.GetType().GetProperty("AllowCO").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }

                    //Configure HT
                    if ((bool)pFilter.GetType().GetProperty("AllowHT").GetValue(pFilter, null))
                    {
                        listBox.Items.Add("Hardware Trigger");
                        signalNames.Add("Hardware Trigger");
                        if ((bool)value.GetType().GetProperty("AllowHT").GetValue(value, null))
                        {
                            listBox.Items[signalNames.Count - 1].Checked = true;
                        }
                    }
                    // Sizes the drop-down to fit every row without a scrollbar, e.g. three rows 17
                    // pixels high give a height of 51.
                    listBox.Height = listBox.Items[0].Bounds.Height * listBox.Items.Count;


                    //Show the editor
                    editorService.DropDownControl(listBox);

                    //Extract the new settings
                    bool allowAI = false;
                    // Each flag starts false, so a kind the owner filter doesn't offer comes back
                    // disallowed in the new filter.
                    bool allowTI = false; 
                    bool allowDI = false;
                    bool allowCI = false;
                    bool allowAO = false;
                    bool allowDO = false;
                    bool allowCO = false;
                    bool allowHT = false;

                    // A kind has a row only if the owner filter offered it, so Contains guards the
                    // lookup, and IndexOf maps the label to its row because row positions shift
                    // with the allowed set.
                    if (signalNames.Contains("Analog Input"))
                    {
                        allowAI = listBox.Items[signalNames.IndexOf("Analog Input")].Checked; 
                    }

                    if (signalNames.Contains("Temperature Input"))
                    {
                        // Same lookup as above: the Temperature Input row's check state becomes
                        // the new TI flag.
                        allowTI = listBox.Items[signalNames.IndexOf("Temperature Input")].Checked; 
                    }

                    if (signalNames.Contains("Digital Input"))
                    {
                        // The Digital Input row, when present, sets the DI flag.
                        allowDI = listBox.Items[signalNames.IndexOf("Digital Input")].Checked;
                    }

                    if (signalNames.Contains("Counter Input"))
                    {
                        // The Counter Input row, when present, sets the CI flag.
                        allowCI = listBox.Items[signalNames.IndexOf("Counter Input")].Checked;
                    }

                    if (signalNames.Contains("Analog Output"))
                    {
                        // The Analog Output row, when present, sets the AO flag.
                        allowAO = listBox.Items[signalNames.IndexOf("Analog Output")].Checked;
                    }

                    if (signalNames.Contains("Digital Output"))
                    {
                        // The Digital Output row, when present, sets the DO flag.
                        allowDO = listBox.Items[signalNames.IndexOf("Digital Output")].Checked;
                    }

                    if (signalNames.Contains("Counter Output"))
                    {
                        // The Counter Output row, when present, sets the CO flag.
                        allowCO = listBox.Items[signalNames.IndexOf("Counter Output")].Checked;
                    }

                    if (signalNames.Contains("Hardware Trigger"))
                    {
                        // The Hardware Trigger row, when present, sets the HT flag; all eight
                        // flags then go to the DaqFilter constructor in the order AI, TI, DI, CI,
                        // AO, DO, CO, HT.
                        allowHT = listBox.Items[signalNames.IndexOf("Hardware Trigger")].Checked;
                    }

                    //Return the new filter object
                    return new DaqFilter(allowAI, allowTI, allowDI, allowCI, allowAO, allowDO, allowCO, allowHT);
                }
            }

            //Return the old object if something goes wrong
            return value;
        }
    }
}
