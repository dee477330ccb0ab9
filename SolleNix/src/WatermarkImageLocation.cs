namespace SolleNix
{
	/// <summary>
	/// Where PanelWatermark draws its watermark image.
	/// </summary>
	public enum WatermarkImageLocation
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
		Tiled
	}
}
