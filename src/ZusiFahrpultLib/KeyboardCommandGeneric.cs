namespace ZusiFahrpultLib

{
using System;
using ZusiFahrpultLib.ZusiRemote;

/// <summary>
/// Keyboard input node with five fixed attributes. Child index 0..4 maps to attribute IDs 1..5, and
/// the getters and setters depend on that order.
/// </summary>
public class KeyboardCommandGeneric<T> : ZusiRemoteControlNode, IOperation
{
	#region Properties =====================================================

	public KbdAssignment Assignment
	{
		get => (KbdAssignment)GetValue<ushort>(0);
		protected set => SetValue<ushort>(0, (ushort)value);
	}

	public KbdCommand Command
	{
		get => (KbdCommand)GetValue<ushort>(1);
		protected set => SetValue<ushort>(1, (ushort)value);
	}

	public KbdAction Action
	{
		// Action is sent as ushort but read as Int16, so negative actions survive the round trip.
		get => (KbdAction)((Int16)GetValue<ushort>(2));
		protected set => SetValue<ushort>(2, (ushort)((Int16)value));
	}

	public Int16 Position
	{
		get => GetValue<Int16>(3);
		set => SetValue<Int16>(3, value);
	}


	public T Parameter
	{
		get => GetParameter();
		protected set => SetParameter(value);
	}
	#endregion


	#region Ctor ===========================================================

	protected KeyboardCommandGeneric() : base(1)
	{
		AddChild(new ZusiRemoteControlAttribute<UInt16>(1, 0));		//Bedienungsort
		AddChild(new ZusiRemoteControlAttribute<UInt16>(2, 0));		//Kommando
		AddChild(new ZusiRemoteControlAttribute<UInt16>(3, 0));		//Aktion

		AddChild(new ZusiRemoteControlAttribute<Int16>(4, 0));		//Stellung
		// Every parameter type is sent as a float in attribute 5.
		AddChild(new ZusiRemoteControlAttribute<float>(5, 0));		//Wert
	}
	protected KeyboardCommandGeneric(KbdAssignment assignment, KbdAction action) : this()
	{
		Assignment = assignment;
		Action = action;
	}
	protected KeyboardCommandGeneric(KbdAssignment assignment, KbdAction action, short pos, T parameter) : this()
	{
		Assignment = assignment;
		Action = action;
		Position = pos;
		SetParameter(parameter);
	}
	#endregion

	#region Methods ========================================================

	public override string ToString() => string.Format("{0}, {1}, {2}, {3}, {4}", Assignment, Command, Action, Position, Parameter);


	private T GetParameter()
	{
		// We may not directly use the type of this class, since this type could be derived from this class.
		// In this case, the parameter would be of type of the derived class, which will throw an exception
		// during the evaluation of the attribute value. So here we have to find the corresponding Keyboard
		// command class.
		Type t = GetType();
		// Walks up to the first generic base type so that the generic argument can still be found
		// when T comes from a subclass.
		while (t != null && !t.IsGenericType)
		{
			t = t.BaseType;
		}
		if (t == null)
		{
			return default;
		}

		float v = GetValue<float>(4);

		var pType = t.GetGenericArguments()[0];
		if (pType == typeof(float))
		{
			return (T)(object)v;
		}
		else if (pType == typeof(bool))
		{
			// For bool, any non-zero float counts as true.
			return (T)(object)(v != 0.0f);
		}
		else
		{
			try
			{
				return (T)Convert.ChangeType(v, pType);
			}
			catch
			{
				throw new ArgumentException("Parameter value has illegal type");
			}
		}
	}

	private void SetParameter(object value)
	{
		if (value is float parAsFloat)
		{
			this.SetValue<float>(4, parAsFloat);
		}
		else
		{
			try
			{
				// A value that cannot be converted to float becomes an ArgumentException; the
				// original exception is discarded.
				this.SetValue<float>(4, Convert.ToSingle(value));
			}
			catch
			{
				throw new ArgumentException("Parameter value has illegal type");
			}
		}
	}
	#endregion
}
}
