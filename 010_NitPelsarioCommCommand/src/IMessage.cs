namespace Nit.Pelsario.Comm.Command
{
	/// <summary>
	/// Checks a message; the result says whether the message is acceptable.
	/// </summary>
	public delegate bool OnValidate(IMessage message);

	/// <summary>
	/// A frame of the PelsaRio link: type (FT), function code (FC), protocol data (PD), payload
	/// (INFO) and checksum (FCS), serialized in this order.
	/// </summary>
	public interface IMessage
	{
		byte FieldFT { get; set; }
		byte[] FieldFC { get; set; }
		byte[] FieldPD { get; set; }
		byte[] FieldINFO { get; set; }
		byte[] FieldFCS { get; set; }
		OnValidate Validate { get; set; }

		/// <summary>
		/// The frame as it goes on the line, checksum included.
		/// </summary>
		byte[] ToByteArray();

		IMessage Clone();
	}
}
