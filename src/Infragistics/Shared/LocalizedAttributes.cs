using System;
using System.ComponentModel;

namespace Infragistics.Shared
{
	/// <summary>
	/// A display name read through ResourceLoader by its key; usable on enum fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		private readonly string key;

		public LocalizedDisplayNameAttribute(string key)
		{
			this.key = key;
		}

		public override string DisplayName
		{
			get { return ResourceLoader.GetString(this.key); }
		}
	}

	/// <summary>
	/// A description read through ResourceLoader by its key; usable on enum fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private readonly string key;

		public LocalizedDescriptionAttribute(string key)
		{
			this.key = key;
		}

		public override string Description
		{
			get { return ResourceLoader.GetString(this.key); }
		}
	}
}
