/*
 * Fahrzeug holds vehicle state values read from received attribute nodes. Update copies them from
 * another Fahrzeug's received data into this instance's properties, choosing the property by
 * attribute ID. Each private setter stores a new value and raises a property-changed notification
 * only when the value differs, so subscribers see real changes only.
 */
namespace ZusiFahrpultLib
{
using System;
using ZusiFahrpultLib.ZusiRemote;

public class Fahrzeug : ZusiRemoteObject
{
	#region Properties =====================================================

	public GrundNullstellungszwang NullstellungsZwang
	{
		get => _nullstellungsZwang;
		private set
		{
			// Equality guard: re-applying an unchanged value raises no notification. The other
			// setters follow the same pattern.
			if (_nullstellungsZwang != value)
			{
				_nullstellungsZwang = value;
				RaisePropertyChanged(nameof(NullstellungsZwang));
			}
		}
	}

	public GrundTraktionssperre Traktionssperre
	{
		get => _traktionssperre;
		private set
		{
			if (_traktionssperre != value)
			{
				_traktionssperre = value;
				RaisePropertyChanged(nameof(Traktionssperre));
			}
		}
	}

	/// <summary>
	/// Nullable, so it stays null until an Update delivers an attribute with ID 3.
	/// </summary>
	public bool? Fahrschalter
	{
		get => _fahrschalter;
		private set
		{
			if (_fahrschalter != value)
			{
				_fahrschalter = value;
				RaisePropertyChanged(nameof(Fahrschalter));
			}
		}
	}

	public bool? DynamischeBremse
	{
		get => _dynamischeBremse;
		private set
		{
			if (_dynamischeBremse != value)
			{
				_dynamischeBremse = value;
				RaisePropertyChanged(nameof(DynamischeBremse));
			}
		}
	}

	public bool? Sander
	{
		get => _sander;
		private set
		{
			if (_sander != value)
			{
				_sander = value;
				RaisePropertyChanged(nameof(Sander));
			}
		}
	}

	public ushort Bremsprobe
	{
		get => _bremsprobe;
		private set
		{
			if (_bremsprobe != value)
			{
				_bremsprobe = value;
				RaisePropertyChanged(nameof(Bremsprobe));
			}
		}
	}

	public ushort Richtungsschalter
	{
		get => _richtungsSchalter;
		private set
		{
			if (_richtungsSchalter != value)
			{
				_richtungsSchalter = value;
				RaisePropertyChanged(nameof(Richtungsschalter));
			}
		}
	}
	#endregion


	#region Ctor ===========================================================

	/// <summary>
	/// Leaves every value at its default, with the nullable ones null, until Update fills them.
	/// </summary>
	public Fahrzeug() { }

	/// <summary>
	/// The single node is wrapped in a one-element array for the base constructor.
	/// </summary>
	internal Fahrzeug(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node }) { }

	#endregion


	#region Methods ========================================================

	/// <summary>
	/// Only a Fahrzeug source is used; a null source or one of any other type leaves this instance
	/// unchanged. Subnodes that are not common attributes are skipped, as are IDs with no case
	/// below, such as 5. If an ID occurs twice, the later value wins.
	/// </summary>
	public override void Update(IUpdateable source)
	{
		var other = source as Fahrzeug;
		if (other != null)
		{
			foreach (IZusiRemoteControlItem subNode in other._receivedData)
			{
				var attr = subNode as ZusiRemoteControlCommonAttribute;
				if (attr != null)
				{
					switch (attr.ID)
					{
						case 1:  // Nullstellungszwang 
							// The ushort is cast straight to the enum, so a number with no named
							// member is stored unchanged.
							this.NullstellungsZwang = (GrundNullstellungszwang)attr.GetValue<ushort>();
							break;

						case 2:  // Traktionssperre
							this.Traktionssperre = (GrundTraktionssperre)attr.GetValue<ushort>();
							break;

						case 3:  // Fahrschalter
							this.Fahrschalter = attr.GetValue<bool?>();
							break;

						case 4:  // Dyn. Bremse 
							this.DynamischeBremse = attr.GetValue<bool?>();
							break;

						case 6:  // Sander 
							this.Sander = attr.GetValue<bool?>();
							break;

						case 7:  // Bremsprobe 
							this.Bremsprobe = attr.GetValue<ushort>();
							break;

						case 8:  // Richtungsschalter 
							this.Richtungsschalter = attr.GetValue<ushort>();
							break;
					}
				}
			}
		}
	}
	#endregion


	#region Fields =========================================================

	private GrundNullstellungszwang _nullstellungsZwang;
	private GrundTraktionssperre _traktionssperre;
	private bool? _fahrschalter;
	private bool? _dynamischeBremse;
	private bool? _sander;
	private UInt16 _bremsprobe;
	private UInt16 _richtungsSchalter;
	#endregion
}
}
