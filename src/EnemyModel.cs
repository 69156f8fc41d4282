/// <summary>
/// Mutable per-enemy data: state, speed, full and current health, line and X/Z position.
/// </summary>
public class EnemyModel{
	public EnemyModel(){}

	public int state{ get; set;
	}

	public float speed{ get; set;
	}

	public float heath{ get; set;
	}

	public float curHeath{ get; set;
	}

	public int line{ get; set;
	}

	public float posX{ get; set;
	}

	public float posZ{ get; set;
	}
}
