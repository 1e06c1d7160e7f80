public class AGameUtils{
	
	// The game's store id, used in the rate-us link.
	public const string PACKAGE_NAME = "com.example.careerdriving";
}
