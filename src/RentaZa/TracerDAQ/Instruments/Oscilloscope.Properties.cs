/*
 * Exposes the oscilloscope's designer-visible settings: colour scheme, data source, math channel,
 * custom configuration module and DAQ settings. Each setter checks its input and reports a bad
 * value through OnInstrumentErrorOccurred or OnDaqConfigErrorOccurred instead of throwing.
 * Accepted changes are announced with OnPropertyChanged and a ChangeNature that tells listeners
 * how much to rebuild. The colour scheme works as a pair: the setter paints preset colours and a
 * contrast value onto the channels, math channel, markers and the control, and the getter compares
 * those values back against the preset and falls back to Custom on any mismatch. Switching the
 * data source into or out of History saves or recalls the configuration around the change.
 */
using System;
using System.Runtime.Remoting;

using IO = System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Security.Cryptography;

using RentaZa.TracerDAQ;
using RentaZa.TracerDAQ.Instruments;
using Microsoft.DirectX.Direct3D;
using Point = System.Drawing.Point;
using Pen = System.Drawing.Pen;
using Microsoft.Win32;

namespace RentaZa.TracerDAQ.Instruments
{
	#region Oscilloscope

	public partial class Oscilloscope : Graph, IOwner
	{
		/// <summary>
		/// Named presets that colour the whole display; Custom means the current colours match no
		/// preset and cannot itself be assigned.
		/// </summary>
		[Description("Specifies the color scheme.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Category("Appearance")]
		[DefaultValue((ColorScheme)ColorScheme.Lcd1)]
		public override ColorScheme ColorScheme 
		{
			get
			{
				// The getter checks whether every colour still matches the stored preset and
				// overwrites the field with Custom on the first mismatch, so the demotion
				// persists: later reads return Custom even if the colours are put back by hand.
				if (colorScheme == ColorScheme.Rainbow) 
				{
					// Only channels currently in use (numberOfChannelsClone) are checked here,
					// while the setter paints all maxChannels slots, so an unused channel with a
					// different colour does not demote the scheme.
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						Color rainbowColor = Color.Black;
						// Rainbow cycles four colours by channel index, e.g. channel 5 gives 5 % 4
						// = 1, Orange; the Black default is never kept because a non-negative
						// index modulo 4 is always 0 to 3.
						switch(channelID % 4)
						{
							case 0:
								rainbowColor = Color.Red;
								break;
							case 1:
								rainbowColor = Color.Orange;
								break;
							case 2:
								rainbowColor = Color.Green;
								break;
							case 3:
								rainbowColor = Color.Blue;
								break;
						}
						// Color equality in System.Drawing also compares whether a colour is a
						// named known colour, so a channel set to an unnamed colour with the same
						// ARGB components as the preset's named colour still counts as a mismatch.
						if (channelGroup.channel[channelID].color != rainbowColor)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					// The math channel is compared only in the Professional edition, mirroring the
					// setter, which only paints it there.
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Black)
					{
							colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Indigo)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Navy)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.White)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					// Exact float comparison; it holds because the setter assigns the same
					// literal, so any computed or edited contrast value demotes the scheme.
					if (contrastFactor != 0.55f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				
				}
				// These blocks are not chained with else; once a block sets Custom, no later block
				// matches because Custom has no block of its own.
				if (colorScheme == ColorScheme.BigTop) 
				{
					Color valueColor = Color.Black;

					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						switch(channelID % 4)
						{
							case 0:
								valueColor = Color.Yellow;
								break;
							case 1:
								valueColor = Color.Red;
								break;
							case 2:
								valueColor = Color.Cyan;
								break;
							case 3:
								valueColor = Color.Orange;
								break;
						}
						if (channelGroup.channel[channelID].color != valueColor)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.MediumSlateBlue)
					{
						colorScheme = ColorScheme.Custom;
					}	
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.MediumSlateBlue)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Lime)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.5f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.DeepSea) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Aqua)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Aqua)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Aqua)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Aqua)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.7f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.Lcd1) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Black)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.Ivory)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.5f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.Lcd2) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Black)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					// Lcd2 uses an unnamed ARGB background, and the setter assigns it the same way
					// with FromArgb, which is what lets this comparison match.
					if (this.BackColor != Color.FromArgb(255, 227, 219, 187))
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.55f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.SeaGreen) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Black)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Black)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.FromArgb(255, 184, 204, 183))
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.55f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.WhiteGold) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.White)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.White)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.White)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.White)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.7f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.YellowGold) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.FromArgb(255, 255, 255, 128))
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.FromArgb(255, 255, 255, 128))
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.FromArgb(255, 255, 255, 128))
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.FromArgb(255, 255, 255, 128))
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.Black)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.7f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.NavyBlue) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Navy)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Navy)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Navy)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Navy)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.White)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.6f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.Maroon) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.Maroon)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.Maroon)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.Maroon)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.Maroon)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.White)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.54f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				if (colorScheme == ColorScheme.Midnight) 
				{
					for (int channelID=0; channelID < channelGroup.numberOfChannelsClone; channelID++)
					{
						if (channelGroup.channel[channelID].color != Color.LightSteelBlue)
						{
							colorScheme = ColorScheme.Custom;
						}
					}
					if(m_edition == Edition.Professional &&  mathChannel.color != Color.LightSteelBlue)
					{
						colorScheme = ColorScheme.Custom;
					}
					for (int markerID=0; markerID < maxMarkers; markerID++)
					{
						if (markerGroup.marker[markerID].color != Color.LightSteelBlue)
						{
							colorScheme = ColorScheme.Custom;
						}						
					}
					if (this.ForeColor != Color.LightSteelBlue)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (this.BackColor != Color.MidnightBlue)
					{
						this.colorScheme = ColorScheme.Custom;
					}
					if (contrastFactor != 0.6f)
					{
						this.colorScheme = ColorScheme.Custom;
					}
				}
				// Returns either the untouched preset or Custom, after any demotion made above.
				return colorScheme;
			}
			set
			{
				// Enum.IsDefined rejects integers cast to ColorScheme that name no member.
				if (Enum.IsDefined(typeof(ColorScheme), value))
				{
					// Held while the preset is applied so that other code waiting on refreshMutex
					// cannot run between the individual colour assignments.
					refreshMutex.WaitOne();
					// Assigning Custom, or the preset already stored, changes nothing and raises
					// no event; the comparison uses the field, not the getter, so a preset whose
					// colours have drifted is re-applied only after a read of the getter has
					// turned the field into Custom.
					if (colorScheme != value && value != ColorScheme.Custom)
					{
						// The field is set before painting, and each following block tests it, so
						// exactly one preset block runs.
						colorScheme = value;
						if (colorScheme == ColorScheme.Rainbow)
						{ 
							this.BackColor = Color.White; 
							this.ForeColor = Color.Navy;
							this.contrastFactor = 0.55f;
							// All maxChannels slots are painted, not just the active ones, so
							// channels enabled later already carry the scheme's colour.
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								Color rainbowColor = Color.Black;
								switch(channelID % 4)
								{
									case 0:
										rainbowColor = Color.Red;
										break;
									case 1:
										rainbowColor = Color.Orange;
										break;
									case 2:
										rainbowColor = Color.Green;
										break;
									case 3:
										rainbowColor = Color.Blue;
										break;
								}
							 channelGroup.channel[channelID].color = rainbowColor;
							}
							// Non-Professional editions leave the math channel colour untouched,
							// matching the edition check in the getter.
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Black;
							}
							// Every marker gets the same colour regardless of index, unlike the
							// channel cycle above.
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Indigo;
							}
						}
						if (colorScheme == ColorScheme.BigTop)
						{ 
							this.BackColor = Color.Black; 
							this.ForeColor = Color.Lime;
							this.contrastFactor = 0.5f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								Color valueColor = Color.Black;
								switch(channelID % 4)
								{
									case 0:
										valueColor = Color.Yellow;
										break;
									case 1:
										valueColor = Color.Red;
										break;
									case 2:
										valueColor = Color.Cyan;
										break;
									case 3:
										valueColor = Color.Orange;
										break;
								}
								channelGroup.channel[channelID].color = valueColor;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.MediumSlateBlue;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.MediumSlateBlue;
							}
						}
						if (colorScheme == ColorScheme.DeepSea)
						{ 
							this.BackColor = Color.Black; 
							this.ForeColor = Color.Aqua;
							this.contrastFactor = 0.7f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
							 channelGroup.channel[channelID].color = Color.Aqua;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Aqua;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Aqua;
							}
						}
						if (colorScheme == ColorScheme.Lcd1)
						{ 
							this.BackColor = Color.Ivory; 
							this.ForeColor = Color.Black;
							this.contrastFactor = 0.5f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.Black;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Black;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Black;
							}
						}
						if (colorScheme == ColorScheme.Lcd2)
						{ 
							// Both LCD-style schemes use unnamed background colours built from
							// ARGB components instead of a named colour.
							this.BackColor = Color.FromArgb(255, 227, 219, 187);
							this.ForeColor = Color.Black;
							this.contrastFactor = 0.55f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.Black;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Black;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Black;
							}
						}
						if (colorScheme == ColorScheme.SeaGreen)
						{ 
							this.BackColor = Color.FromArgb(255, 184, 204, 183);
							this.ForeColor = Color.Black;
							this.contrastFactor = 0.55f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.Black;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Black;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Black;
							}
						}
						if (colorScheme == ColorScheme.WhiteGold)
						{ 
							this.BackColor = Color.Black; 
							this.ForeColor = Color.White;
							this.contrastFactor = 0.7f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.White;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.White;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.White;
							}
						}
						if (colorScheme == ColorScheme.YellowGold)
						{ 
							this.BackColor = Color.Black; 
							this.ForeColor = Color.FromArgb(255, 255, 255, 128);
							this.contrastFactor = 0.7f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.FromArgb(255, 255, 255, 128);
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.FromArgb(255, 255, 255, 128);
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.FromArgb(255, 255, 255, 128);
							}
						}
						if (colorScheme == ColorScheme.NavyBlue)
						{ 
							this.BackColor = Color.White; 
							this.ForeColor = Color.Navy;
							this.contrastFactor = 0.6f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.Navy;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Navy;
							}
							for (int markerID=0; markerID<maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Navy;
							}
						}						
						if (colorScheme == ColorScheme.Maroon)
						{ 
							this.BackColor = Color.White; 
							this.ForeColor = Color.Maroon;
							this.contrastFactor = 0.54f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.Maroon;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.Maroon;
							}
							for (int markerID=0; markerID<maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.Maroon;
							}
						}
						if (colorScheme == ColorScheme.Midnight)
						{ 
							this.BackColor = Color.MidnightBlue; 
							this.ForeColor =  Color.LightSteelBlue;
							this.contrastFactor = 0.6f;
							for (int channelID=0; channelID < maxChannels; channelID++)
							{
								channelGroup.channel[channelID].color = Color.LightSteelBlue;
							}
							if (m_edition == Edition.Professional)
							{
								mathChannel.color = Color.LightSteelBlue;
							}
							for (int markerID=0; markerID < maxMarkers; markerID++)
							{
								markerGroup.marker[markerID].color = Color.LightSteelBlue;
							}
						}						
					// Recomputed only after a real scheme change, from the new ForeColor and
					// BackColor with weight 0.5, so it always follows the scheme's colours.
					basicFadeColor = Utility.ColorBlending(0.5f, ForeColor, this.BackColor);
					// Generic is raised once for the whole preset, not once per colour assignment.
					OnPropertyChanged(ChangeNature.Generic);
					}
					// Released on both the changed and the unchanged path, since the inner if
					// closes before this line.
					refreshMutex.ReleaseMutex();
				}
				else
				{
					// An undefined value is reported with NoAction and the current scheme and
					// mutex are left alone.
					OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorSchemeInvalid, "Invalid color scheme.", ErrorAction.NoAction);
				}
			}
		}

		/// <summary>
		/// Selects where samples come from; History is treated specially because entering it swaps
		/// the configuration out.
		/// </summary>
		[Description("Specifies the data source.")]
		[Category("Daq")]
		[DefaultValue((DataSource)DataSource.Internal)]
		public override DataSource DataSource
		{
			get
			{
				return dataSource;
			}
			set
			{
				if (Enum.IsDefined(typeof(DataSource), value))
				{
					if (dataSource != value)
					{
						// SaveConfig and RecallConfig bracket time spent in History: the
						// configuration is saved on entry and recalled on exit, and a switch
						// between two non-History sources calls neither.
						if ((value == DataSource.History))
						{
							SaveConfig(false);
						} 
						else  if (dataSource == DataSource.History)
						{
							RecallConfig(false);
						}
						// Assigned after the save or recall, so those calls still see the previous
						// data source.
						dataSource = value;
						// FullReset, not Generic, because a new source invalidates everything
						// acquired so far.
						OnPropertyChanged(ChangeNature.FullReset);
					}
				}
				else
				{
					// Undefined enum values are reported and the source is left unchanged.
					OnInstrumentErrorOccurred(InstrumentErrorCodes.DataSourceInvalid, "Invalid DataSource value.", ErrorAction.NoAction);
				}
			}
		}

		/// <summary>
		/// The setter copies the incoming settings field by field into the existing mathChannel
		/// instead of replacing the reference, and each field is checked on its own, so valid
		/// fields still apply when another one is reported as invalid.
		/// </summary>
		[Category("Math Settings")]
		[Description("Specifies the math channel settings.")]
		public MathChannel MathChannel
		{
			get
			{
				return mathChannel;
			}
			set
			{
				if (value != null)
				{
					// A custom module that returns no functions, either null or an empty array, is
					// dropped by setting it to null on the incoming object itself.
					if (value.customModule != null)
					{
						if (value.customModule.GetFunctions()==null || value.customModule.GetFunctions().Length ==0 )
						{
							value.customModule = null;
						}
					}
					// Assigned without a null check, so passing a channel with no module clears
					// any module set before.
					this.mathChannel.customModule = value.customModule;
					// This range test assumes the PlotStyle values from Solid to Dots are
					// contiguous; a new style added outside that range is rejected.
					if (value.plotStyle >= PlotStyle.Solid  && value.plotStyle <= PlotStyle.Dots)
					{
						mathChannel.plotStyle = value.plotStyle;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.PlotStyleInvalid, "PlotStyle was set to an invalid value.", ErrorAction.NoAction);					
					}
					// IsEmpty is true for default(Color), which is how an unset colour arrives;
					// any other colour, even a transparent one, is accepted.
					if (!value.color.IsEmpty)
					{
						mathChannel.color = value.color;
					}
					else
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.ColorInvalid, "Color was set to an invalid value.", ErrorAction.NoAction);
					}
					// Presence is checked in the incoming object's function list, but the index is
					// taken from this instrument's own list; IndexOf returns -1 when the function
					// is absent there.
					if (value.functionList.Contains(value.Function))
					{
						mathChannel.FunctionIndex = this.mathChannel.functionList.IndexOf(value.Function);
					}
					else if (!this.DesignMode)
					{
						OnInstrumentErrorOccurred(InstrumentErrorCodes.FunctionInvalid, "Function was set to an invalid value.", ErrorAction.NoAction);
					}
					// The enabled flag is copied unconditionally, even when other fields were
					// rejected.
					mathChannel.enabled= value.enabled;
					// Raised after any copy, including when some fields were reported as invalid
					// above.
					OnPropertyChanged(ChangeNature.Generic);
				}
				else
				{
					// A null channel is reported and nothing is changed.
					OnInstrumentErrorOccurred(InstrumentErrorCodes.MathChannelInvalid, "MathChannel was set to an invalid value.", ErrorAction.NoAction);
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid and from designer serialization, so it can only be
		/// assigned in code at run time.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IApplicationConfigModule CustomConfigModule
		{
			get
			{
				return customApplicationConfigModule;
			}
			set
			{
				// Stored without validation or comparison; null is accepted and the change event
				// fires even when the same module is assigned again.
				customApplicationConfigModule		= value;
				OnPropertyChanged(ChangeNature.Generic);
			}
		}
		
		/// <summary>
		/// Config and filter are handled independently, so a rejected config does not stop a valid
		/// filter from being applied.
		/// </summary>
		[Description("Specifies the Daq module settings.")]
		[Category("Daq")]
		public DaqSettings DaqSettings
		{
			get
			{
				return daqSettings; 
			}
			set
			{
				if (value != null)
				{
					// With no DAQ module attached every config is accepted; otherwise the module's
					// ValidateConfig decides.
					if (daqSettings.moduleClone == null || daqSettings.moduleClone.ValidateConfig(value.config))
					{
						// The change event fires only when the config differs, so reassigning the
						// current value does not trigger a rebuild.
						if (daqSettings.config	!= value.config)
						{
							daqSettings.config	= value.config;
							OnPropertyChanged(ChangeNature.Generic);
						}
					}
					else
					{	
						// DAQ errors ask for ShowDaqConfigDialog, unlike the NoAction used by the
						// other setters.
						OnDaqConfigErrorOccurred(DaqConfigErrorCodes.DaqSettinmgsConfigInvalid, "Config was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.ShowDaqConfigDialog);
					}
					// The filter is updated in place through Update rather than replaced, and no
					// OnPropertyChanged is raised for a filter change here.
					if (value.filter != null)
					{
						if (!daqSettings.filter.Equals(value.filter))
						{
							daqSettings.filter.Update(value.filter);
						}
					}
					else
					{
						OnDaqConfigErrorOccurred(DaqConfigErrorCodes.DaqSettingsFilterInvalid, "Filter was set to an invalid value or the value is inconsistent with the current Daq module", ErrorAction.ShowDaqConfigDialog);
					}
				}
				else
				{
					// A null settings object is reported and neither config nor filter is touched.
					OnDaqConfigErrorOccurred(DaqConfigErrorCodes.DaqSettingsInvalid, "DaqSettings was set to an invalid value", ErrorAction.ShowDaqConfigDialog);
				}
			}
		}
	#endregion
	}
}
