/// <summary>
/// Three difficulty values; Easy comes first, so it is 0 and the default.
/// </summary>
public enum DifficultyLevel {
	Easy,
	Medium,
	Hard
}
