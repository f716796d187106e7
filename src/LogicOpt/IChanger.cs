using System.Collections;
using System.Runtime.CompilerServices;

namespace ALMEVIO.LogicOpt
{
	/// <summary>
	/// IChanger 的类摘要
	/// <remarks> 
    /// 类修改者说明：	服务器端修改数据库后，通知客户端，由实现该接口，进行相应更新
    /// </remarks>
	/// </summary>
	public interface IChanger
	{
		/// <summary>
		/// Set_WaitingPatients clears the lists it passes to Notify as soon as Notify returns. Copy
		/// entries rather than keep the list.
		/// </summary>
		void Update(ArrayList notifyInfoList);
	}
}
