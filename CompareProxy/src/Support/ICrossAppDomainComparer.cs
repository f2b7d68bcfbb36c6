using System;

namespace CompareProxy.Support
{
	interface ICrossAppDomainComparer
	{
		/// <summary>
		/// Every member uses only strings, ints, byte arrays and tuples, so each call crosses the
		/// app domain boundary once.
		/// </summary>
		bool Authenticate(string sRealm, string sUser, string sPassword);
		string GetVersion();
		string GetCompositorVersion();
		string GetOptionsSet();
		bool SetOptionsSet(string sOptionsSet);

		/// <summary>
		/// Executes comparison in App Domain, controlled via Remoting
		/// </summary>
		/// <remarks>
		/// In previous realization then request's filename passed from Host to
		/// App Domain via FCSCompare.ModifiedBuffer property. According to MSDN
		/// FCSCompare classes are MarshalByRefObject, so <b>each</b> property
		/// reference (call) results in remote procedure call. Productivity fell
		/// considerably as a result.
		/// Therefore, it was decided to minimize program workflow: whole byte buffers of original\modified files data
		/// are passed. <e>Tuple<></e> type is used to return results to Host app domain.
		/// Responsibility for temporary files is moved to strictly own App Domain, no more files needed.
		/// </remarks>
		Tuple<byte[], string> Execute(byte[] originalData, byte[] modifiedData, int responseOption, string compareOptions);

		/// <summary>
		/// Same as Execute, but also passes each document's source and description across the
		/// domain boundary.
		/// </summary>
		Tuple<byte[], string> ExecuteEx(
			byte[] originalData, byte[] modifiedData, int responseOption, string compareOptions,
			string originalSource, string originalDescription,
			string modifiedSource, string modifiedDescription
		);

		/// <summary>
		/// Round trip to the isolated domain; returns the same byte-buffer and string pair as
		/// Execute.
		/// </summary>
		Tuple<byte[], string> Ping();
	}
}
