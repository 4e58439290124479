using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

// The profile's protobuf-net serializer: hands its calls to protobuf-net's runtime model.
public class BridgeConstructorSerializer
{
	public void SerializeWithLengthPrefix(Stream dest, object value, Type type, PrefixStyle style, int fieldNumber)
	{
		RuntimeTypeModel.Default.SerializeWithLengthPrefix(dest, value, type, style, fieldNumber);
	}

	public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
	{
		return RuntimeTypeModel.Default.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
	}
}
