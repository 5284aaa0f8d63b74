/// <summary>
/// Numbers seven characters 1 to 7, between PLAYER_Invalid 0 and the implicit PLAYER_Max 8.
/// </summary>
public enum PlayerType
{
	PLAYER_Invalid	= 0,

	PLAYER_Memnon    = 1,
	PLAYER_Theseus   = 2,
	PLAYER_Gilgamesh = 3,
	PLAYER_Chulainn  = 4,
	PLAYER_Ghat      = 5,
	PLAYER_Midas     = 6,
	PLAYER_Hanuman   = 7,

	PLAYER_Max
}
