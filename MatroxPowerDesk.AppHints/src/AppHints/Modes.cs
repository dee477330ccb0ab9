namespace Matrox.PowerDesk.AppHints
{
	/// <summary>
	/// The hint modes, stored as ints in the settings and sent as ints to the driver; Default
	/// leaves the driver's own choice.
	/// </summary>
	public enum GigacolorMode
	{
		Default,
		On,
		Off
	}

	public enum AntialiasingMode
	{
		Default,
		AntialiasingOff,
		FAA16App,
		FAA16Forced,
		SuperSampling4xApp,
		SuperSampling4xForced
	}

	public enum TextureFilteringMode
	{
		Default,
		AppDecide,
		Trilinear,
		Anisotropic
	}

	public enum FlipMode
	{
		Default,
		AppDecide,
		NoWait,
		OnVBlank
	}

	public enum HUDMode
	{
		Default,
		On,
		Off
	}

	/// <summary>
	/// Applications (CAD) or games.
	/// </summary>
	public enum ApplicationType
	{
		Cad,
		Game
	}
}
