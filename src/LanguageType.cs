/// <summary>
/// Display languages; Chinese is value 0 and therefore the enum default.
/// </summary>
public enum LanguageType {
	Chinese,
	English,
}
