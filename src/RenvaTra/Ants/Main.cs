using RenvaTra.Applications;

using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// The start: owns the application state machine, starts it in the main menu and runs it each
	/// frame. It is kept across scene loads.
	/// </summary>
	public class Main : MonoBehaviour
	{
		ApplicationStateMachine stateMachine;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);

			stateMachine = new ApplicationStateMachine();
			stateMachine.ChangeState(new AntsMainMenuState());
		}

		void Update()
		{
			stateMachine.Update();
		}

		void FixedUpdate()
		{
			stateMachine.FixedUpdate();
		}
	}
}
