namespace RentaZa.TracerDAQ.Instruments
{
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;
	using System.Drawing.Design;
	using System;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// MccDaq Configuration Object.
	/// </summary>
	[Editor(typeof(MccDaqConfigEditor), typeof(UITypeEditor))]
	[RefreshProperties(RefreshProperties.Repaint)]
	[TypeConverter(typeof(MccDaqConfigConverter))]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class MccDaqConfig : IDisposable
	{
		#region Fields

		/// <summary>
		/// MccDaq Editor.
		/// </summary>
		internal MccDaqEditor editor;

		/// <summary>
		/// Is carier object.
		/// </summary>
		private bool carier;

		/// <summary>
		/// Keep track of wether instance is disposed or not.
		/// </summary>
		private bool disposed = false;

		#endregion

		/// <summary>
		/// Initializes a new instance of the MccDaqConfig class.
		/// </summary>
		public MccDaqConfig(string selectFilter, params ConfigCluster[] configClusters)
		{
			// Only this public constructor marks the instance as a carier, which is the form
			// produced by the code generated from MccDaqConfigConverter. The internal constructors
			// leave carier false.
			carier = true;
			editor = new MccDaqEditor(selectFilter, configClusters);
		}

		#region Properties

		/// <summary>
		/// Gets a value indicating if the instance is carier object.
		/// </summary>
		internal bool IsCarier
		{
			get { return carier; }
		}

		#endregion

		/// <summary>
		/// The owner, type, filter and resource infos are all handed straight to the editor; this
		/// class only keeps the editor and forwards its members to it.
		/// </summary>
		internal MccDaqConfig(IOwner owner, ModuleType type, DaqFilter daqFilter, MccDaq.ResourceInfo[] resourceInfos)
		{
			editor = new MccDaqEditor(owner, type, daqFilter, resourceInfos);
		}

		internal MccDaqConfig(IOwner owner, ModuleType type, DaqFilter daqFilter, MccDaq.ResourceInfo[] resourceInfos, string selectFilter, ConfigCluster[] configClusters)
		{
			editor = new MccDaqEditor(owner, type, daqFilter, resourceInfos, selectFilter, configClusters);
		}

		public override string ToString()
		{
			// Fixed text shown in the property grid cell, since sub-properties are not offered.
			return "MCC-DAQ Config";
		}

		#region GetConfigClusters
		/// <summary>
		/// Gets the ConfigClusters.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigCluster[] GetConfigClusters()
		{
			return editor.GetConfigClusters();
		}
		#endregion
		#region IsDaqChannelsValid
		/// <summary>
		/// Returns true if all DAQ Channels specified in ClusterConfig[] User Settings are present in ClusterConfig[] MccDaq
		/// </summary>
		public bool IsDaqChannelsValid()
		{
			return editor.IsDaqChannelsValid();
		}
		#endregion
		#region IsTriggerChannelValid
		/// <summary>
		/// Returns true if a Trigger Channel specified in ClusterConfig[] User Settings is present in ClusterConfig[] MccDaq
		/// </summary>
		public bool IsTriggerChannelValid()
		{
			return editor.IsTriggerChannelValid();
		}
		#endregion
		#region TypeTag
		/// <summary>
		/// Gets XML TypeTag.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string TypeTag { get { return "MccDaqConfig"; } }
		#endregion
		#region DaqEditor
		/// <summary>
		/// Gets DaqEditor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MccDaqEditor DaqEditor { get { return editor; } }
		#endregion
		#region SelectFilter
		/// <summary>
		/// Gets or sets SelectFilter.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string SelectFilter
		{
			get { return editor.SelectFilter; }
			// Setter is internal, so outside code can read the filter but only this assembly can
			// change it.
			internal set { editor.SelectFilter = value; }
		}
		#endregion
		#region DaqFilter
		/// <summary>
		/// Gets or sets the Daq Filter.
		/// </summary>
		internal DaqFilter DaqFilter
		{
			get { return editor.DaqFilter; }
            set { editor.DaqFilter = value; }
        }
		#endregion
		#region ChannelInfos
		/// <summary>
		/// Gets the ChannelInfos.
		/// </summary>
		internal MccDaq.ChannelInfo[] ChannelInfos
		{
			get { return editor.ChannelInfos; }
		}
		#endregion
		#region ConfigClusters

		/// <summary>
		/// Gets or sets Config Clusters.
		/// </summary>
		internal ConfigCluster[] ConfigClusters
		{
			get { return editor.ConfigClusters; }
			set { editor.ConfigClusters = value; }
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the unmanaged resources used and optionally release the managed resources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed because the managed editor has already been released
			// here.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used and optionally release the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// If disposing equals true, the method has been called directly or indirectly by a user's code.
		/// Managed and unmanaged resources can be disposed.
		/// If disposing equals false, the method a has been called by the runtime from inside the
		/// finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing) // Dispose of managed resources
				{
					if (editor != null)
					{
						editor.Dispose();
						// The editor is cleared after disposal, so any forwarded member called
						// afterwards throws a NullReferenceException instead of reaching a
						// disposed editor.
						editor = null;
					}
				}
			}
			// The flag is set even when disposing is false, so a later Dispose(true) will not
			// release the editor.
			disposed = true;
		}
		#endregion
	}
		#region MccDaqConfigConverter

	/// <summary>
	/// Provides a type converter to convert object values to and from a string value.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MccDaqConfigConverter : TypeConverter
	{
		#region Public Methods
		#region CanConvertTo
		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor support is what lets the designer write this object out as a
			// constructor call.
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}
		#endregion
		#region ConvertTo
		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Values are read by reflection on the runtime type, so any object with a public
			// SelectFilter property and a public GetConfigClusters method can be converted, not
			// only MccDaqConfig. If either member is missing, GetProperty or GetMethod returns
			// null and the call throws.
			if (destinationType == typeof(InstanceDescriptor) && value != null)
			{
				object selectFilter = value.GetType().GetProperty("SelectFilter").GetValue(value, null);
				object configClusters = value.GetType().GetMethod("GetConfigClusters").Invoke(value, null);
				object[] args = new object[] {selectFilter, configClusters};
				// The descriptor points at the public (string, ConfigCluster[]) constructor, so
				// saved code rebuilds only the select filter and clusters. Owner, module type, DAQ
				// filter and resource infos are not carried over, and the rebuilt object is a
				// carier instance.
				ConstructorInfo constructor = typeof(MccDaqConfig).GetConstructor(new Type[] { typeof(string), typeof(ConfigCluster[]) });
				return new InstanceDescriptor(constructor, args);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
		#region GetPropertiesSupported
		/// <summary>
		/// Returns whether this object supports properties, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning false keeps the property grid from expanding this object into
			// sub-properties; editing goes through the MccDaqEditor UI type editor instead.
			return false;
		}
		#endregion
		#region GetCreateInstanceSupported
		/// <summary>
		/// Returns whether changing a value on this object requires a call to CreateInstance to create a new value, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Returning true tells designers to build a new value with CreateInstance rather than
			// change the existing instance in place.
			return true;

		}
		#endregion
		#endregion

	}
		#endregion

}
