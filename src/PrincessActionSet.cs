/// <summary>
/// Holds one player's inputs: four direction actions, two axes built from them and five buttons.
/// The constructor only creates the actions; SetupDefaultBindings must then be called to bind them,
/// to keyboard keys when the device is null or else to one pad's controls, and it records the
/// choice in isBound and boundDevice.
/// </summary>
public class PrincessActionSet : InControl.PlayerActionSet
{
	public InControl.PlayerAction Left;
	public InControl.PlayerAction Right;
	public InControl.PlayerAction Down;
	public InControl.PlayerAction Up;
	
	public InControl.PlayerAction Jump;
	public InControl.PlayerAction Dash;
	public InControl.PlayerAction Block;
	public InControl.PlayerAction Attack;
	public InControl.PlayerAction Projectile;
	
	public InControl.PlayerOneAxisAction Move;
	public InControl.PlayerOneAxisAction Vertical;

	public bool isBound
	{
		get;
		set;
	}

	public InControl.InputDevice boundDevice
	{
		get;
		private set;
	}



	public PrincessActionSet()
	{
		Left = CreatePlayerAction( "Move Left" );
		Right = CreatePlayerAction( "Move Right" );
		Down = CreatePlayerAction( "Down" );
		Up = CreatePlayerAction( "Up" );
		
		// Move reads Right minus Left: Left alone gives -1, both held give 0.
		Move = CreateOneAxisPlayerAction(Left, Right);
		Vertical = CreateOneAxisPlayerAction(Down, Up);
		
		Jump = CreatePlayerAction( "Jump" );
		Dash = CreatePlayerAction( "Dash" );
		Block = CreatePlayerAction( "Block" );
		Attack = CreatePlayerAction( "Attack" );
		Projectile = CreatePlayerAction( "Projectile" );
		
	}

	public void SetupDefaultBindings(InControl.InputDevice device)
	{
		// isBound turns true even for the keyboard case.
		this.isBound = true;
		this.boundDevice = device;

		if(device == null)
		{
			Left.AddDefaultBinding( InControl.Key.LeftArrow );
			Right.AddDefaultBinding( InControl.Key.RightArrow );
			Down.AddDefaultBinding( InControl.Key.DownArrow);
			Up.AddDefaultBinding( InControl.Key.UpArrow);
			// UpArrow is bound to both Up and Jump, so pressing it also jumps.
			Jump.AddDefaultBinding( InControl.Key.UpArrow );
			Dash.AddDefaultBinding( InControl.Key.LeftShift );
			Block.AddDefaultBinding( InControl.Key.RightShift );
			Jump.AddDefaultBinding( InControl.Key.Space );
			Attack.AddDefaultBinding( InControl.Key.A );
			Projectile.AddDefaultBinding( InControl.Key.F );
		}
		else
		{
			Left.AddDefaultBinding(InControl.InputControlType.LeftStickLeft);
			Right.AddDefaultBinding(InControl.InputControlType.LeftStickRight);
			Down.AddDefaultBinding(InControl.InputControlType.LeftStickDown);
			Up.AddDefaultBinding(InControl.InputControlType.LeftStickUp);
			Jump.AddDefaultBinding(InControl.InputControlType.Action1);
			// Either trigger dashes.
			Dash.AddDefaultBinding(InControl.InputControlType.RightTrigger);
			Dash.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
			Block.AddDefaultBinding(InControl.InputControlType.Action2);
			Attack.AddDefaultBinding(InControl.InputControlType.Action3);
			Projectile.AddDefaultBinding(InControl.InputControlType.Action4);


			// Setting Device pins each action to this pad; a control binding without one reads
			// whichever device is active. Move and Vertical read through these four.
			Left.Device = device;
			Right.Device = device;
			Down.Device = device;
			Up.Device = device;
			Jump.Device = device;
			Dash.Device = device;
			Block.Device = device;
			Attack.Device = device;
			Projectile.Device = device;
		}
	}
}
