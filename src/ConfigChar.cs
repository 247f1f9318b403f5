/// <summary>
/// The outfit chosen so far, kept between scenes: UseImageControl stores each part's index here and
/// a part with the same flag starts on it in the next scene.
/// </summary>
public static class ConfigChar {
	public static int moi;
	public static int maumat;
	public static int longmay;
	public static int mauma;
	public static int maumi;
	public static int kieutoc;
	public static int gay;
	public static int vuongmien;
	public static int vongco;
	public static int vongtay;
	public static int vay;
}
