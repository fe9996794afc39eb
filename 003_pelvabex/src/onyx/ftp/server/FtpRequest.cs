using System;

namespace onyx.ftp.server
{

	/// <summary>
	/// One FTP control line, split at the first space into an upper-cased command and an argument.
	/// </summary>
	public class FtpRequest : java.lang.ObjectJava
	{
		public string mstLine;

		public string mstCommand;

		public string mstArgument;

		private void initMembers()
		{
			mstLine = null;
			mstCommand = null;
			mstArgument = null;
		}

		// Constructor
		public FtpRequest(string commandLine)
		{
			initMembers();
			// Trim() throws on a null line. Leading and trailing spaces are removed before
			// splitting.
			mstLine = commandLine.Trim();
			parse();
		}

		/// <summary>
		/// Parses the command line into command and argument
		/// </summary>
		public virtual void parse()
		{

			int iSpaceLoc = mstLine.IndexOf(' ');

			if (iSpaceLoc != -1)
			{
				// The argument is everything after the first space, case kept. For "STOR a b.txt"
				// it is "a b.txt". A line with no space leaves the argument null.
				mstArgument = mstLine.Substring(iSpaceLoc + 1);
				mstCommand = mstLine.Substring(0, iSpaceLoc).ToUpper();
			}
			else
			{
				mstCommand = mstLine.ToUpper();
			}

			// Drops a leading X, so for example "XMKD" is treated as "MKD". This applies to any
			// command that starts with X.
			if (mstCommand.Length > 0 && mstCommand[0] == 'X')
			{
				mstCommand = mstCommand.Substring(1);
			}
		}


		/// <summary>
		/// Gets the command
		/// </summary>
		/// <returns> the command </returns>		
		public virtual string getCommand()
		{
			return mstCommand;
		}


		/// <summary>
		/// Gets the argument
		/// </summary>
		/// <returns> the argument </returns>		
		public virtual string getArgument()
		{
			return mstArgument;
		}


		/// <summary>
		/// Gets the command line
		/// </summary>
		/// <returns> commandLine </returns>		
		public virtual string getCommandLine()
		{
			return mstLine;
		}


		/// <summary>
		/// Determines if there exists any argument associated with
		/// the command
		/// </summary>
		/// <returns> false if no argument exists </returns>
		public virtual bool hasArgument()
		{
			return (getArgument() != null);
		}
	}


}
