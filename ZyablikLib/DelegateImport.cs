/*
 * Signature for turning raw text lines into a list of archive items.
 */
using System.Collections.Generic;

namespace ZyablikLib
{
	public delegate List<ArchiveItem> DelegateImport(string[] data);
}
