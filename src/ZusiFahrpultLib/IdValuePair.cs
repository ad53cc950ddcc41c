namespace ZusiFahrpultLib
{
	using System;

/// <summary>
/// An enum ID paired with a value whose runtime type is kept, so GetValue can convert it on read.
/// </summary>
public class IdValuePair<T> where T : Enum
{
	#region Properties =====================================================

	public Type ValueType { get; private set; }
	public object Value { get; private set; }
	#endregion


	#region Ctor ===========================================================

	public IdValuePair(T id, object value)
	{
		this._id = id;
		// With a null value, ValueType is null too; GetValue then falls through to the conversion.
		this.ValueType = value?.GetType();
		this.Value = value;
	}
	#endregion


	#region Methods ========================================================

	/// <summary>
	/// returns the associated value of a specific type
	/// </summary>
	/// <typeparam name="V">the type of the value to be returned</typeparam>
	/// <returns>the associated value of type <typeparamref name="V"/></returns>
	/// <exception cref="InvalidCastException"></exception>
	public V GetValue<V>()
	{
		if (this.ValueType == typeof(V))
			return (V)this.Value;

		if (typeof(V) == typeof(bool))
			return (V)(object)((Value is bool b) ? b : (Value is float f ? (f != 0.0f) : false));

		return (V)Convert.ChangeType(Value, typeof(V));
	}
	#endregion


	#region Fields =========================================================

	protected T _id;
	#endregion
}


public class FtdIdValuePair : IdValuePair<ZFtdID>
{
	public ZFtdID ID => this._id;
	public FtdIdValuePair(ZFtdID id, object value) : base(id, value) { }
}


public class ProgIdValuePair : IdValuePair<ZProgID>
{
	public ZProgID ID => this._id;
	public ProgIdValuePair(ZProgID id, object value) : base(id, value) { }
}
}
