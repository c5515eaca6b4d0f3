namespace Enums {
	
	/// <summary>
	/// Values are explicit, so entries can be regrouped freely. Changing a number alters anything
	/// stored as that int, including inspector fields. NONE (0) is what an unset field holds.
	/// </summary>
	public enum FigureForm {
		NONE            = 0,	// Ноль! Пустышка

		CUBE_2x2        = 1,	// Блок 2х2

		CUBE_3x3        = 2,	// Блок 3х3

		LINE_2_VERTICAL = 3,	// Линия 2 штуки вертикальная
		LINE_3_VERTICAL = 4,	// Линия 3 штуки вертикальная
		LINE_4_VERTICAL = 5,	// Линия 4 штуки вертикальная

		LINE_2_HORISONTAL = 6,  // Линия 2 штуки горизонтальная
		LINE_3_HORISONTAL = 7,  // Линия 3 штуки горизонтальная
		LINE_4_HORISONTAL = 8,  // Линия 4 штуки горизонтальная

		ANGLE_3_LEFT   = 9,		// Уголок 3 штуки влево
		ANGLE_3_TOP    = 10,	// Уголок 3 штуки вверх
		ANGLE_3_RIGHT  = 11,	// Уголок 3 штуки вправо
		ANGLE_3_BOTTOM = 12,	// Уголок 3 штуки вниз

		ANGLE_4_LEFT   = 13,	// Уголок 4 штуки влево
		ANGLE_4_TOP    = 14,	// Уголок 4 штуки вверх
		ANGLE_4_RIGHT  = 15,	// Уголок 4 штуки вправо
		ANGLE_4_BOTTOM = 16,	// Уголок 4 штуки вниз

		DOT            = 17,	//Новая фигура! точка

		T_LEFT   = 18,
		T_TOP    = 19,
		T_RIGHT  = 20,
		T_BOTTOM = 21,

		X        = 22, //Новая фигура! икс

		P_LEFT   = 23,
		P_TOP    = 24,
		P_RIGHT  = 25,
		P_BOTTOM = 26,

		ANGLE_5_LEFT   = 27,	// Уголок 5 штук влево
		ANGLE_5_TOP    = 28,	// Уголок 5 штук вверх
		ANGLE_5_RIGHT  = 29,	// Уголок 5 штук вправо
		ANGLE_5_BOTTOM = 30,	// Уголок 5 штук вниз

		Z_LEFT   = 31,
		Z_TOP    = 32,

		ZIG_TOP    = 33,
		ZIG_RIGHT  = 34,
		ZIG_BOTTOM = 35,
		ZIG_LEFT   = 36,

		Z2_LEFT = 37,
		Z2_TOP  = 38,

		H_LEFT = 39,
		H_TOP  = 40,

		FINGER_1_TOP    = 41,
		FINGER_1_RIGHT  = 42,
		FINGER_1_BOTTOM = 43,
		FINGER_1_LEFT   = 44,

		FINGER_2_TOP    = 45,
		FINGER_2_RIGHT  = 46,
		FINGER_2_BOTTOM = 47,
		FINGER_2_LEFT   = 48,

		FINGER_3_TOP    = 49,
		FINGER_3_RIGHT  = 50,
		FINGER_3_BOTTOM = 51,
		FINGER_3_LEFT   = 52,

		CUBE_7x7_LEFT		= 53,
		CUBE_7x7_RIGHT		= 54,

	}

	/// <summary>
	/// NONE is 0, the value an unassigned color field holds.
	/// </summary>
	public enum ColorNode {
		NONE   = 0,
		GREY   = 1,
		GREEN  = 2,
		PURPLE = 3,
		YELLOW = 4,
		BLUE   = 5,
		PINK   = 6,
		CAYAN  = 7,
		RED    = 8
	}

	/// <summary>
	/// Explicit values keep stored ints stable if members are reordered.
	/// </summary>
	public enum ModeGame {
		CLASSIC     = 0,
		BARK_BEETLE = 1
	}

	public enum ColorTypeGame {
		SINGLE = 0,
		DOUBLE = 1,
		RANDOM = 2
	}
}
