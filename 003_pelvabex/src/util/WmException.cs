/*
 * Exception whose message is built by StringHelper.replaceVariables from a template and
 * parameters, or taken as given.
 */
using System;

namespace pelvabex.util
{

	public class WmException : Exception
	{

	  public WmException(string errorstr, string[] params2) : base(StringHelper.replaceVariables(errorstr, params2))
	  {
	  }

	  public WmException(string errorstr, string param) : base(StringHelper.replaceVariables(errorstr, new string[]{param}))
	  {
	  }

	  public WmException(string errorstr) : base(errorstr)
	  {
	  }

	}

}
