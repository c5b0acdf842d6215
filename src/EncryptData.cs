/*
 * Keeps int and float values in memory only in encoded form. HInt and HFloat are reference
 * wrappers with implicit conversions to and from int and float, and each creates its slot lazily
 * on first read or write. A slot holds an array whose size comes from
 * HDataTypeFactory.ValueArraySize and an index that starts at HDataTypeFactory.RandomValueIndex
 * modulo that size. Each write fetches a fresh key from HDataTypeFactory, stores the encoded value
 * in the next cell (wrapping to 0) and moves the index there; each read decodes the cell at the
 * index with the stored key.
 */
using System;
public class HInt
{
	HIntSlot _slot = null;
	
	public HInt()
	{
	}
	
	int Value
	{
		get
		{
			if (_slot == null)
				_slot = HIntSlot.NewSlot();
			return _slot.Value;
		}
		
		set
		{
			if (_slot == null)
				_slot = HIntSlot.NewSlot();
			_slot.Value = value;
		}
	}
	
	/// <summary>
	/// A null HInt converts to 0, so an unassigned reference reads as zero.
	/// </summary>
	public static implicit operator int(HInt v)
    {
        if (v == null)
            return 0;

        return v.Value;
    }
	
	/// <summary>
	/// Each conversion from int allocates a new HInt with its own slot, so h = 5 replaces the
	/// object rather than updating the old one.
	/// </summary>
	public static implicit operator HInt(int v)
	{
		return new HInt { Value = v };
	}
	
	/// <summary>
	/// Two nulls are equal and null against non-null is unequal; otherwise the decoded values are
	/// compared.
	/// </summary>
	public static bool operator ==(HInt a, HInt b)
    {
        if (a is null && b is null)
            return true;
        else if (!(a is null) && !(b is null))
            return a.Value == b.Value;
        else
            return false;
    }

    public static bool operator !=(HInt a, HInt b)
    {
        if (a is null && b is null)
            return false;
        else if (!(a is null) && !(b is null))
            return a.Value != b.Value;
        else
            return true;
    }
	
	 /// <summary>
	 /// Unlike ++ and --, this mutates and returns the left operand: h += 3 writes the new value
	 /// into h's own slot, so every reference to that HInt sees it. A null left side yields a new
	 /// HInt holding b.
	 /// </summary>
	 public static HInt operator +(HInt a, int b)
    {
        if (a is null)
        {
            return new HInt { Value = b };
        }
        else
        {
            a.Value += b;
            return a;
        }
    }

    /// <summary>
    /// 自加前缀
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static HInt operator ++(HInt v)
    {
        // Returns a fresh HInt and leaves v untouched, so other references keep the old value. A
        // null operand gives 0, not 1.
        HInt v1 = new HInt();
        if (v is null)
            v1.Value = 0;
        else
            v1.Value = v.Value + 1;
        return v1;
    }

    /// <summary>
    /// 自减前缀
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static HInt operator --(HInt v)
    {
        // Also returns a fresh HInt. A null operand gives 0, not -1.
        HInt v1 = new HInt();
        if (v is null)
            v1.Value = 0;
        else
            v1.Value = v.Value - 1;
        return v1;
    }
	
	/// <summary>
	/// Creates the slot up front instead of on first access.
	/// </summary>
	public static HInt NewHInt()
	{
		return new HInt { _slot = HIntSlot.NewSlot() };
	}
	
	/// <summary>
	/// The hash uses the decoded value. Equals is not overridden, so Equals stays reference-based
	/// while == compares values.
	/// </summary>
	public override int GetHashCode()
	{
		return Value.GetHashCode();
	}
	
	public override string ToString()
	{
		return string.Format("{0}", this.Value);
	}
}
public class HIntSlot
{
	/// <summary>
	/// Ring of encoded values: only the cell at _index is current, and other cells keep earlier
	/// encodings.
	/// </summary>
	int[] _values;
	/// <summary>
	/// Key for the current cell, replaced on every write, so older cells may have been encoded with
	/// a different key.
	/// </summary>
	int _xor_key;
	int _index;
	public HIntSlot()
	{
		_values = new int[HDataTypeFactory.ValueArraySize];
		_index = HDataTypeFactory.RandomValueIndex % _values.Length;
	}
	public int Value
	{
		get
		{
			return _values[_index] ^ _xor_key;
		}
		
		// For example, with an array length of 4 and _index 3, idx becomes 4, wraps to 0, the
		// value goes into cell 0 and _index becomes 0.
		set
		{
			_xor_key = HDataTypeFactory.IntXORKey;
			var idx = _index + 1;
			if (idx >= _values.Length)
				idx = 0;
			_values[idx] = value ^ _xor_key;
			_index = idx;
		}
	}
	
	public static HIntSlot NewSlot()
	{
		var r = new HIntSlot();
		return r;
	}
}
public class HFloat
{
	HFloatSlot _slot;
	public HFloat()
	{
	}
	
	float Value
	{
		get
		{
			if (_slot == null)
				_slot = HFloatSlot.NewSlot();
			return _slot.Value;
		}
		
		set
		{
			if (_slot == null)
				_slot = HFloatSlot.NewSlot();
			_slot.Value = value;
		}
	}
	
	public static HFloat NewHFloat()
	{
		return new HFloat { _slot = HFloatSlot.NewSlot() };
	}
	
	/// <summary>
	/// A null HFloat converts to 0f.
	/// </summary>
	public static implicit operator float(HFloat v)
	{
		if (v == null)
			return 0;
		
		return v.Value;
	}
	
	public static implicit operator HFloat(float v)
	{
		return new HFloat { Value = v };
	}
	
	public static bool operator ==(HFloat a, HFloat b)
    {
        if (a is null && b is null)
            return true;
        else if (!(a is null) && !(b is null))
            return a.Value == b.Value;
        else
            return false;
    }

    public static bool operator !=(HFloat a, HFloat b)
    {
        if (a is null && b is null)
            return false;
        else if (!(a is null) && !(b is null))
            return a.Value != b.Value;
        else
            return true;
    }

    public static HFloat operator ++(HFloat v)
    {
        HFloat v1 = new HFloat();
        if (v is null)
            v1.Value = 0;
        else
            v1.Value = v.Value + 1;
        return v1;
    }

    public static HFloat operator --(HFloat v)
    {
        HFloat v1 = new HFloat();
        if (v is null)
            v1.Value = 0;
        else
            v1.Value = v.Value - 1;
        return v1;
    }
	
	/// <summary>
	/// Equals defers to reference equality even though == compares decoded values.
	/// </summary>
	public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("{0}", Value);
    }
}
public class HFloatSlot
{
	uint[] _value;
	/// <summary>
	/// One-byte key refreshed from HDataTypeFactory.ByteXORKey on each write and passed to the
	/// encode and decode helpers.
	/// </summary>
	byte _xor_key;
	int _index;
	
	public HFloatSlot()
	{
		_value = new uint[HDataTypeFactory.ValueArraySize];
		_index = HDataTypeFactory.RandomValueIndex % _value.Length;
	}
	
	public float Value
	{
		get
		{
			// Decodes the current cell with the key saved at the last write.
			return HDataTypeFactory.GetFloatDecValue(_value[_index], _xor_key);
		}
		
		set
		{
			_xor_key = HDataTypeFactory.ByteXORKey;
			
			var idx = _index + 1;
			// Same wrap rule as HIntSlot: after the last cell the next write goes to cell 0.
			if (idx == _value.Length)
				idx = 0;
			
			_value[idx] = HDataTypeFactory.GetFloatEncValue(value, _xor_key);
			
			_index = idx;
		}
	}
	
	public static HFloatSlot NewSlot()
	{
		var r = new HFloatSlot();
		return r;
	}
}
