using ProtoBuf;

// Tamper-checked int: keeps the value and a check value (value XOR key); a value that fails the check reads as 0.
[ProtoContract]
public class ProtectedInt
{
	private const int KEY = 0x5A3C96E1;

	[ProtoMember(1, IsRequired = true)]
	private int _value;
	[ProtoMember(2, IsRequired = true)]
	private int _check = KEY;

	public bool Get(out int value)
	{
		bool valid = (_value ^ KEY) == _check;
		value = valid ? _value : 0;
		return valid;
	}

	public void Set(int value)
	{
		_value = value;
		_check = value ^ KEY;
	}
}
