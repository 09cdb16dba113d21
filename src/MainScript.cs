/// <summary>
/// Game state shared by every scene: coins, equipment and ownership, results per official track,
/// settings and the server constants. MenuInicial loads the saved values into it.
/// </summary>
public static class MainScript
{
	public const string PLATFORM = "android";
	public const string VERSION = "1.0";
	public const string STORE = "google";

	public const string KEY_PLAYER_EMAIL = "playerEmail";
	public const string KEY_PLAYER_NAME = "playerName";
	public const string KEY_WARNING_MESSAGE_PROMOTION = "warningMessagePromotion";

	private static uint grana = 0;

	// 0 carro, 1 chassi, 2 roda, 3 pneu dianteiro, 4 pneu traseiro, 5 suspensao dianteira,
	// 6 suspensao traseira, 7 nitro, 8 motor
	public static int[] Equipamentos = new int[9];

	// Cars are indexed by IdCar - 1 (19 cars; 15 to 18 are the special cars). Parts have levels 0 to 5.
	public static bool[] Carenagem = new bool[19];
	public static bool[] Chassi = new bool[6];
	public static bool[] Motor = new bool[6];
	public static bool[] Roda = new bool[6];
	public static bool[] SuspF = new bool[6];
	public static bool[] SuspR = new bool[6];
	public static bool[] PneuF = new bool[6];
	public static bool[] PneuR = new bool[6];

	// Official races: Novice 0-5, Advanced 6-11, Pro 12-17. The results arrays are longer because
	// TrackLoad reads ten unlock flags from the offset (up to Colocacoes[20] for Pro).
	public static string[] cenasGameplay = new string[]{"Race01","Race02","Race03","Race04","Race05","Race06",
		"Race07","Race08","Race09","Race10","Race11","Race12",
		"Race13","Race14","Race15","Race16","Race17","Race18"};
	public static int[] Colocacoes = new int[21];
	public static float[] MelhoresTempos = new float[21];
	public static float[] TotalTempos = new float[21];

	public static float volumefx = 1f;
	public static float volumemusic = 1f;

	public static bool controle = false;
	// 1 touch, 2 digital, 3 zeemote
	public static int TipoControle = 1;
	public static bool Zeemote = false;
	public static bool DigitalInput = false;
	public static bool Relativity = false;

	public static float IALevel = 0.6f;
	public static int dificuldade = 0;
	public static float skidthreshold = 0.5f;
	public static int handcap = 0;

	public static string PlayerName = "Player";
	public static string playerTrackName;
	public static bool isPlayerTrack = false;
	public static bool isCustomTrack = false;
	public static bool isContestTrack = false;
	public static bool isServerTrack = false;
	public static bool isNotServerTrack = false;

	// Car names as the records server knows them; the index is the car id (IdCar).
	public static string[] nomesCarrosBD = new string[]{"car00","car01","car02","car03","car04","car05","car06",
		"car07","car08","car09","car10","car11","car12","car13","car14","car15","car16","car17","car18","car19"};

	public static int ultimoindexplayer;
	public static OficialTimer[] ultimosresultados = new OficialTimer[4];

	public static uint getGrana()
	{
		return grana;
	}

	public static void setGrana(uint valor)
	{
		grana = valor;
	}

	public static void addToGrana(uint valor)
	{
		grana += valor;
	}

	public static void subFromGrana(uint valor)
	{
		grana -= valor;
	}

	/// <summary>
	/// Track index of an official race scene, or -1 for any other scene.
	/// </summary>
	public static int getIndex(string cena)
	{
		return System.Array.IndexOf(cenasGameplay, cena);
	}

	/// <summary>
	/// The race after the given one; after the last race (or from any other scene) the menu.
	/// </summary>
	public static string getNext(string cena)
	{
		int i = getIndex(cena);
		if (i < 0 || i + 1 >= cenasGameplay.Length)
			return "Menu";
		return cenasGameplay[i + 1];
	}
}
