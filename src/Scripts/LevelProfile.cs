using System;
using ProtoBuf;

[ProtoContract(SkipConstructor = true)]
public class LevelProfile
{
	[ProtoMember(1)]
	public int maxScore;
	[ProtoMember(2)]
	public int vehiclePassedID;
	[ProtoMember(3)]
	public int vehiclePassedID_freeBuildMode;
	[ProtoMember(4)]
	public bool[] badges;

	public int vehiclePassedID_Max
	{
		get { return Math.Max(vehiclePassedID, vehiclePassedID_freeBuildMode); }
	}

	public LevelProfile()
	{
		_Allocate();
	}

	// protobuf-net skips the constructor (it would append to pre-allocated arrays): allocate what a save lacks
	[ProtoAfterDeserialization]
	private void _Allocate()
	{
		if (badges == null)
		{
			badges = new bool[(int)BadgeManager.Badge.MATERIAL + 1];
		}
	}
}
