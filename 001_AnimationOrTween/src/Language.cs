// 言語 (Define.language の値)
public enum Language {
	JAPANESE = Define.LANGUAGE_JAP,
}
