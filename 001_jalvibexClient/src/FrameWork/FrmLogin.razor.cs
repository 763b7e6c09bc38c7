using Microsoft.AspNetCore.Components;

namespace jalvibex.Client.FrameWork 
{
	/// <summary>
	/// An empty component with no route or markup of its own.
	/// </summary>
	public class Old___FrmLogin : ComponentBase
	{
	}
}
