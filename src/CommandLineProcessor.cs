/*
 * Turns a list of command-line tokens into settings and then runs one of three commands: build a
 * package, install a prebuilt package onto a display over SSH, or print help. Execute prints a
 * banner, then ReadArgs consumes the tokens from the front, recording paths and flags in fields.
 * Value-taking options pull their value through PopFilePath, which checks the extension and, where
 * required, that the file exists. DoCommand then dispatches on the single command chosen, and
 * build or install may end in TransferPackage, whose progress callback draws an asterisk bar.
 * Every failure stores its text in error_msg, which Execute prints once at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renci.SshNet;
using System.Linq;
using System.Text;

namespace IxdeLio
{
	public class CommandLineProcessor
	{
		/// <summary>
		/// One row of ArgsTable, tying a flag's single-dash and double-dash spellings to its
		/// ArgType and to the text PrintHelp shows.
		/// </summary>
		internal class Arg
		{
			internal enum ArgType
			{
				BuildPackage,
				InstallPrebuiltPackage,
				Help,
				CrankAppPath,
				OutputFilePath,
				PackinglistPath,
				SystemUpdatePath,
				SplashScreenPath,
				CosConfigPath,
				CANConfigPath,
				J1939ConfigPath,
				InstallPackage,	//Tells packager to install the package it just built (-install needs to be explicit because package may be specified in packinglist)
				AlternateIP,
				/// <summary>
				/// Sits past every real type, and ReadArgs uses it as the "no match" value; the
				/// check arg &lt; NumArgTypes only works while it stays last.
				/// </summary>
				NumArgTypes
			};

			public ArgType argType;
			public string identifierShort;
			public string identifierLong;
			public string description;
		};

		const string LONG_ARG_PREFIX = "--";
		const string SHORT_ARG_PREFIX = "-";

		List<string> m_args = null;
		/// <summary>
		/// NumCommands means no command flag has been seen yet; each command case tests command
		/// &gt;= NumCommands so that only one command flag is accepted per run.
		/// </summary>
		Command command = Command.NumCommands;

		string prebuilt_app_path = string.Empty;
		string crank_app_path = string.Empty;
		string packinglist_path = string.Empty;

		string output_path = string.Empty;
		string system_update_path = string.Empty;
		string splash_screen_path = string.Empty;
		string cos_config_path = string.Empty;
		string CAN_config_path = string.Empty;
		string J1939_config_path = string.Empty;

		/// <summary>
		/// Set by -i and read only by DoBuildPackage after a successful build; IP_address is what
		/// TransferPackage connects to unless -a replaces it.
		/// </summary>
		bool install_built_package = false;
		string IP_address = "10.0.1.2";

		/// <summary>
		/// Holds the most recent error text; Execute prints it only when the final exit code is not
		/// Success.
		/// </summary>
		string error_msg = string.Empty;

		/// <summary>
		/// ReadArgs looks tokens up here and PrintHelp lists the rows in this order. For example,
		/// "-o" matches identifierShort "o" and "--Output" matches identifierLong "Output", and
		/// both give OutputFilePath.
		/// </summary>
		readonly List<Arg> ArgsTable = new List<Arg>() {
			new Arg() { argType = Arg.ArgType.BuildPackage, identifierShort = "build", identifierLong = "BuildPackage", description = "Build a new package file."},
			new Arg() { argType = Arg.ArgType.InstallPrebuiltPackage, identifierShort = "install", identifierLong = "InstallPrebuiltPackage", description = "Install a prebuilt package to a display."},
			new Arg() { argType = Arg.ArgType.Help, identifierShort = "h", identifierLong = "Help", description = "Displays this screen."},
			new Arg() { argType = Arg.ArgType.CrankAppPath, identifierShort = "c", identifierLong = "CrankApp", description = "The Crank application (.gapp file) to build the package with."},
			new Arg() { argType = Arg.ArgType.OutputFilePath, identifierShort = "o", identifierLong = "Output", description = "Path the completed package will be saved to."},
			new Arg() { argType = Arg.ArgType.PackinglistPath, identifierShort = "p", identifierLong = "Packinglist", description = "Path to the package's .packinglist file (default is directory of Crank application)."},
			new Arg() { argType = Arg.ArgType.SystemUpdatePath, identifierShort = "u", identifierLong = "SystemUpdate", description = "Path to a system update file to include in the completed package."},
			new Arg() { argType = Arg.ArgType.SplashScreenPath, identifierShort = "s", identifierLong = "SplashScreen", description = "Path to a splash screen file to include in the completed package."},
			new Arg() { argType = Arg.ArgType.CosConfigPath, identifierShort = "cos", identifierLong = "CosConfig", description = "Path to a cos configuration (.eds) file to start cos with."},
			new Arg() { argType = Arg.ArgType.CANConfigPath, identifierShort = "can", identifierLong = "CANConfig", description = "Path to a CAN configuration (.json) file to start CAN with."},
			new Arg() { argType = Arg.ArgType.J1939ConfigPath, identifierShort = "j", identifierLong = "J1939Config", description = "Path to a J1939 configuration (.json) file to start J1939 with."},
			new Arg() { argType = Arg.ArgType.InstallPackage, identifierShort = "i", identifierLong = "InstallPackage", description = "Install package to display after build is complete."},
			new Arg() { argType = Arg.ArgType.AlternateIP, identifierShort = "a", identifierLong = "IPAddress", description = "The IP address to use when transferring a package to a QUAMEREL (default is 10.0.1.2)."}
		};

		/// <summary>
		/// The setter copies the tokens into a new list that ReadArgs empties as it parses, so
		/// reading this after Execute returns only the tokens left unparsed.
		/// </summary>
		public string[] args
		{
			get { return m_args.ToArray(); }
			set { m_args = new List<string>(value); }
		}

		enum Command
		{
			LoadPrebuiltPackage,
			BuildPackage,
			Help,
			NumCommands
		};

		/// <summary>
		/// With this constructor, args must be assigned before Execute, because ReadArgs reads
		/// m_args.
		/// </summary>
		public CommandLineProcessor() {}

		public CommandLineProcessor(string[] args)
		{
			this.args = args;
		}

		/// <summary>
		/// Banner first, then parse, then run the command only if parsing succeeded; an error from
		/// either stage is printed here, not where it happened.
		/// </summary>
		public ApplicationExitCode Execute()
		{
			PrintPackagerInfo();

			ApplicationExitCode rtn = ApplicationExitCode.Success;

			// All tokens are parsed before anything runs, so options may follow the command flag;
			// in "-build -c app.gapp -o out.quamerel" the command is set first and the paths after
			// it.
			rtn = ReadArgs();

			if( rtn == ApplicationExitCode.Success)
			{
				rtn = DoCommand(command);
				if( rtn != ApplicationExitCode.Success && error_msg != string.Empty)
				{
					Console.WriteLine(error_msg);
				}
			}
			else if ( error_msg != string.Empty)
			{
				Console.WriteLine(error_msg);
			}

			return rtn;
		}

		private ApplicationExitCode ReadArgs()
		{
			ApplicationExitCode rtn = ApplicationExitCode.Success;

			command = Command.NumCommands;	//Reset command so doesn't remember weird stuff in subsequent runs

			// Tokens are taken from the front one at a time, and the loop stops at the first
			// error, so error_msg describes the first failure.
			while(m_args.Count > 0 && rtn == ApplicationExitCode.Success)
			{
				Arg.ArgType arg = Arg.ArgType.NumArgTypes;	//NumArgTypes == Invalid

				string argstr = m_args.First();
				m_args.RemoveAt(0);

				Arg validArg = null;

				// The double-dash test has to come first because "--Output" also starts with a
				// single dash and would otherwise be looked up among the short identifiers.
				if(argstr.StartsWith(LONG_ARG_PREFIX))
				{
					string arg_string_trimmed = argstr.Replace(LONG_ARG_PREFIX, "");
					validArg = ArgsTable.Find(x => x.identifierLong == arg_string_trimmed);
				}
				else if(argstr.StartsWith(SHORT_ARG_PREFIX))
				{
					string arg_string_trimmed = argstr.Replace(SHORT_ARG_PREFIX, "");
					validArg = ArgsTable.Find(x => x.identifierShort == arg_string_trimmed);
				}

				if( validArg != null)
				{
					arg = validArg.argType;
				}

				// A token with no dash, or whose name is not in ArgsTable, leaves arg at
				// NumArgTypes and goes to the else branch.
				if( arg < Arg.ArgType.NumArgTypes)
				{
					switch(arg)
					{
						case Arg.ArgType.BuildPackage:
							if( command >= Command.NumCommands)
							{
								command = Command.BuildPackage;
							}
							else
							{
								error_msg = "Error: Multiple commands specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.InstallPrebuiltPackage:
							if( command >= Command.NumCommands)
							{
								command = Command.LoadPrebuiltPackage;
							}
							else
							{
								error_msg = "Error: Multiple commands specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}

							if(rtn == ApplicationExitCode.Success)
							{
								// Value-taking options check that a token remains before calling
								// PopFilePath, because that method calls First(), which throws on
								// an empty list.
								if(m_args.Count > 0)
								{
									// PopFilePath removes the value token even when it fails, and
									// it returns the resolved full path, so the error message
									// shows the absolute path.
									if(PopFilePath(".quamerel", out prebuilt_app_path))
									{

									}
									else
									{
										error_msg = "Error: Invalid file specified: " + prebuilt_app_path;
										rtn = ApplicationExitCode.InvalidFile;
									}
								}
								else
								{
									error_msg = "Error: Prebuilt application path not specified.";
									rtn = ApplicationExitCode.InvalidArgument;
								}
							}
							break;
						case Arg.ArgType.Help:
							if( command >= Command.NumCommands)
							{
								command = Command.Help;
							}
							else
							{
								error_msg = "Error: Multiple commands specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.CrankAppPath:
							if(m_args.Count > 0)
							{
								if(PopFilePath(".gapp", out crank_app_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + crank_app_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: Crank application path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.OutputFilePath:
							if(m_args.Count > 0)
							{
								bool shouldExist = false;
								// The output file need not exist yet. It only has to carry the
								// .quamerel extension.
								if(PopFilePath(".quamerel", out output_path, shouldExist))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + output_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: Output path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.PackinglistPath:
							if(m_args.Count > 0)
							{
								// With an empty extension every name passes the EndsWith test, so
								// only the file's existence is checked.
								if(PopFilePath("", out packinglist_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + packinglist_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: Packinglist path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.SystemUpdatePath:
							if(m_args.Count > 0)
							{
								// EndsWith compares the whole double extension, without regard to
								// case.
								if(PopFilePath(".quamerel.gpg", out system_update_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + system_update_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: System update path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.SplashScreenPath:
							if(m_args.Count > 0)
							{
								if(PopFilePath(".bmp", out splash_screen_path))
								{
	
								}
								else
								{
									error_msg = "Error: Invalid file specified: " + splash_screen_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: Splash screen path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.CosConfigPath:
							if(m_args.Count > 0)
							{
								if(PopFilePath(".eds", out cos_config_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + cos_config_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: CANOpen config path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.CANConfigPath:
							if(m_args.Count > 0)
							{
								if(PopFilePath(".json", out CAN_config_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + CAN_config_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: CAN config path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						case Arg.ArgType.J1939ConfigPath:
							if(m_args.Count > 0)
							{
								if(PopFilePath(".json", out J1939_config_path))
								{

								}
								else
								{
									error_msg = "Error: Invalid file specified: " + J1939_config_path;
									rtn = ApplicationExitCode.InvalidFile;
								}
							}
							else
							{
								error_msg = "Error: J1939 config path not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						// Takes no value; it only records the request, which DoBuildPackage
						// carries out after a successful build.
						case Arg.ArgType.InstallPackage:
							install_built_package = true;
							break;
						case Arg.ArgType.AlternateIP:
							if(m_args.Count > 0)
							{
								// The token is removed and stored before it is validated.
								// IPAddress.TryParse accepts both IPv4 and IPv6 text, and a parse
								// failure returns Other rather than InvalidArgument.
								IP_address = m_args.First();
								m_args.RemoveAt(0);

								System.Net.IPAddress IP;
								if(System.Net.IPAddress.TryParse(IP_address, out IP))
								{
									//Valid IP address
								}
								else
								{
									error_msg = "Error: Invalid IP address: " + IP_address;
									rtn = ApplicationExitCode.Other;
								}
							}
							else
							{
								error_msg = "Error: IP address not specified.";
								rtn = ApplicationExitCode.InvalidArgument;
							}
							break;
						default:
							// Reached only if an ArgType has a row in ArgsTable but no case in
							// this switch.
							error_msg = "Error: Whoops! The developer forgot to account for the argument \"" + arg.ToString() + "\".";
							rtn = ApplicationExitCode.Other;
							break;
					}
				}
				else
				{
					// The break leaves the loop at once, so no further tokens are consumed after
					// an unknown one.
					error_msg = "Error: Invalid argument \"" + argstr + "\". Run with -h for help.";
					rtn = ApplicationExitCode.InvalidArgument;
					break;
				}
			}

			return rtn;
		}
	
		/// <summary>
		/// A run that gives only options, such as "-c app.gapp", leaves command at NumCommands and
		/// ends in the default branch.
		/// </summary>
		private ApplicationExitCode DoCommand(Command c)
		{
			ApplicationExitCode rtn = ApplicationExitCode.Other;

			switch(c)
			{
				case Command.LoadPrebuiltPackage:
					rtn = DoInstallPrebuiltPackage();
					break;
				case Command.BuildPackage:
					rtn = DoBuildPackage();
					break;
				case Command.Help:
					rtn = DoHelp();
					break;
				default:
					error_msg = "Error: No command specified.";
					rtn = ApplicationExitCode.InvalidArgument;
					break;
			}

			return rtn;
		}

		/// <summary>
		/// Returns Other with no message when no path is set; ReadArgs normally prevents that,
		/// because -install fails without a following path.
		/// </summary>
		private ApplicationExitCode DoInstallPrebuiltPackage()
		{	
			ApplicationExitCode exit_code = ApplicationExitCode.Other;

			if(prebuilt_app_path != string.Empty)
			{
				exit_code = TransferPackage(prebuilt_app_path);
			}

			return exit_code;
		}

		/// <summary>
		/// Requires both -c and -o. Settings are applied to the Package in a set order: source
		/// path, packing list, then output name and options. Every property assigned after
		/// LoadPackingList therefore takes the command-line value over anything the packing list
		/// loaded.
		/// </summary>
		private ApplicationExitCode DoBuildPackage()
		{
			ApplicationExitCode exit_code = ApplicationExitCode.Success;

			if(crank_app_path != string.Empty)
			{
				if(output_path != string.Empty)
				{
					//Start building the package

					Package package = new Package();

					package.suppressDialogs = true;
					package.crankAppSourcePath = crank_app_path;

					if(packinglist_path != string.Empty)
					{
						package.LoadPackingList(packinglist_path);
					}

					package.packageFilename = output_path;

					if(system_update_path != string.Empty)
					{
						package.systemUpdateFilename = system_update_path;
						package.includeSystemFile = true;
					}

					if(splash_screen_path != string.Empty)
					{
						// The bitmap is checked against the model in package.device at this point,
						// which is after any packing list has been loaded.
						if(InspectBitmapFile(package, splash_screen_path))
						{
							package.splashScreenFilename = splash_screen_path;
							package.includeSplashScreen = true;
						}
						else
						{
							// The converter turns the device enum into a readable name for the
							// error message.
							DeviceToStringConverter conv = new DeviceToStringConverter();
							string device_name = (string)conv.Convert(package.device, null, null, null);
							error_msg = "Error: Splash screen \"" + splash_screen_path + "\" has invalid properties for model " + device_name + ".";
							exit_code = ApplicationExitCode.InvalidFile;
						}
					}

					// A rejected splash screen skips the build entirely, so no package file is
					// written.
					if(exit_code == ApplicationExitCode.Success)
					{
						if(cos_config_path != string.Empty)
						{
							package.CANopenFilename = cos_config_path;
							package.enableCANopen = true;
						}

						if(CAN_config_path != string.Empty)
						{
							package.GenericCANFilename = CAN_config_path;
							package.enableGenericCAN = true;
						}

						if(J1939_config_path != string.Empty)
						{
							package.J1939Filename = J1939_config_path;
							package.enableJ1939 = true;
						}

						// When no key has been set, the first entry of ViewModel.getKeyList() is
						// used and a warning is printed.
						if(package.encryptionKey == string.Empty)
						{
							package.encryptionKey = ViewModel.getKeyList()[0];
							Console.WriteLine("Warning: No encryption key set, using default key.");
						}

						// The packager's bool result becomes Success or QuamerelPackagingFailure.
						exit_code = package.BuildPackageFile(package.encryptionKey) ? ApplicationExitCode.Success : ApplicationExitCode.QuamerelPackagingFailure;

						if(exit_code == ApplicationExitCode.Success)
						{
							Console.WriteLine("Package built successfully.");
							if(install_built_package)
							{
								// The transfer runs only after a successful build, and its exit
								// code replaces Success, so a failed upload fails the whole run.
								exit_code = TransferPackage(output_path);
							}
						}
						else
						{
							error_msg = "Error: Packager failed to build the package.";
						}
					}
				}
				else
				{
					error_msg = "Error: Output package filepath not specified.";
					exit_code = ApplicationExitCode.InvalidArgument;
				}
			}
			else
			{
				error_msg = "Error: Crank application not specified.";
				exit_code = ApplicationExitCode.InvalidArgument;
			}

			return exit_code;
		}

		private ApplicationExitCode DoHelp()
		{
			PrintHelp();

			return ApplicationExitCode.Success;
		}

		/// <summary>
		/// The extension test upper-cases both sides, so "LOGO.BMP" passes ".bmp". With
		/// should_exist false the existence check is skipped, which lets the output file be new.
		/// </summary>
		private bool IsValidFile(string path, string extension, bool should_exist = true)
		{
			bool rtn = false;

			if(should_exist == false || File.Exists(path))
			{
				if(path.ToUpper().EndsWith(extension.ToUpper()))
				{
					rtn = true;
				}
			}

			return rtn;
		}

		/// <summary>
		/// Always consumes the next token. path receives that token resolved against the current
		/// directory (an absolute token is returned unchanged by Path.Combine), while validation
		/// uses the raw token, which File.Exists also resolves against the current directory.
		/// </summary>
		private bool PopFilePath(string extension, out string path, bool should_exist = true)
		{
			bool rtn = false;
			string next_arg = m_args.First();
			
			m_args.RemoveAt(0);

			path = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), next_arg));

			if(IsValidFile(next_arg, extension, should_exist))
			{
				rtn = true;
			}

			return rtn;
		}

		private void PrintPackagerInfo()
		{
			string version = "";
			string copyright = "";
			
			version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

			var copyrightAttributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), true);
			if(copyrightAttributes.Length > 0)
			{
				copyright = ((System.Reflection.AssemblyCopyrightAttribute)copyrightAttributes[0]).Copyright;
			}

			Console.WriteLine();
			Console.WriteLine("QUAMEREL Packager version " + version);
			Console.WriteLine(copyright + " Example Controls Corporation");
			Console.WriteLine();
		}

		/// <summary>
		/// The usage lines are fixed text, but the option list is generated from ArgsTable, so a
		/// new row there appears here without further changes.
		/// </summary>
		private void PrintHelp()
		{
			Console.WriteLine("Usage: IxdeLio -build -c CrankApp -o Output [BuildOptions] |");
			Console.WriteLine("                    -install PackagePath [-a IPAddress] |");
			Console.WriteLine("                    -h");
			Console.WriteLine();
			Console.WriteLine("BuildOptions:\t[-p Packinglist][-u SystemUpdate][-s SplashScreen]");
			Console.WriteLine("\t\t[-cos CosConfig][-can CANConfig][-j J1939Config]");
			Console.WriteLine("\t\t[-i [-a IPAddress]]");
			Console.WriteLine();
			Console.WriteLine("Command/option descriptions:");
			Console.WriteLine();
			foreach(var arg in ArgsTable)
			{
				Console.WriteLine("-" + arg.identifierShort + "/--" + arg.identifierLong + ":");
				Console.WriteLine("\t" + arg.description);
				Console.WriteLine();
			}
			Console.WriteLine();
			Console.WriteLine("Note: Build option paths may be absolute or relative to the crank application (.gapp) file. If applicable, build options will override settings set by the packinglist.");
		}

		/// <summary>
		/// A failed connect returns KeyNotTransferedFailure and never starts the upload. Any
		/// exception thrown during TransferFile is caught and returns TransferFailure. The file is
		/// always written to the same remote path.
		/// </summary>
		private ApplicationExitCode TransferPackage(string filepath)
		{
			ApplicationExitCode exitCode = ApplicationExitCode.TransferFailure;
			Ssh ssh = new Ssh();
			Console.WriteLine("Connecting to " + this.IP_address);
			exitCode = ssh.Connect(this.IP_address) ? ApplicationExitCode.Success : ApplicationExitCode.KeyNotTransferedFailure;
			if(exitCode == ApplicationExitCode.Success)
			{
				try
				{
					// The ruler covers 0 to 100 percent; the callback writes one asterisk per 2
					// percent, so a finished transfer prints 50 asterisks after the label.
					Console.WriteLine("                   0%          25%         50%         75%         100%");
					Console.WriteLine("                   |            |           |           |           |");
					Console.Write("Transfer progress: ");
					ssh.TransferFile(filepath, "/tmp/usb_archive.file",SshTransferProgressCallback);
					Console.WriteLine();
					Console.WriteLine("Transfer complete.");
					exitCode = ApplicationExitCode.Success;
				}
				catch
				{
					Console.WriteLine();
					Console.WriteLine("Error: Package transfer failed.");
					exitCode = ApplicationExitCode.TransferFailure;
				}
			}
			else
			{
				Console.WriteLine("Error: Package transfer failed.");
			}
			return exitCode;
		}

		/// <summary>
		/// These keep their values between callback invocations, so each call draws only the part
		/// of the bar not yet written.
		/// </summary>
		private int transfer_progress = 0;
		private int num_asterisks_written = 0;
		private System.Threading.ManualResetEvent transfer_signal = new System.Threading.ManualResetEvent(false);

		/// <summary>
		/// Ignores reports that do not increase the percentage. For example, a report of 7 writes 3
		/// asterisks (7 / 2); a later report of 10 raises the target to 5, so 2 more are written.
		/// </summary>
		private void SshTransferProgressCallback(int progressPercent, string statusMsg)
		{
			int newProgress = progressPercent - transfer_progress;

			if(newProgress > 0)
			{
				//Update progress bar
				transfer_progress = progressPercent;

				//Write asterisks to represent progress
				const int ASTERISK_STEP_SIZE = 2;
				int num_asterisks_to_write = transfer_progress / ASTERISK_STEP_SIZE;
				while(num_asterisks_written < num_asterisks_to_write)
				{
					//Write asterisk
					Console.Write("*");
					num_asterisks_written++;
				}
			}
		}

		/// <summary>
		/// Returns false if the file is missing, its header is invalid, it exceeds the size limits
		/// or its depth differs; any exception while reading is swallowed and also gives false. For
		/// example, an 800x480 24-bpp image passes for QUAMEREL100 but fails at 16 bpp.
		/// </summary>
		private bool InspectBitmapFile(Package p, string filename)
		{
			bool rtn = false;

			try
			{
				if(System.IO.File.Exists(filename))
				{
					var header = new BmpProperties(filename);

					var width = header.bmpWidth;
					var height = header.bmpHeight;
					var depth = header.bmpBitsPerPixel;

					if(header.IsValid())
					{
						// QUAMEREL28 allows up to 240x320 and every other device up to 800x480. The
						// depth must match exactly, not just fit.
						int max_width = p.device == Package.Device.QUAMEREL28 ? 240 : 800;
						int max_height = p.device == Package.Device.QUAMEREL28 ? 320 : 480;
						//Currently, only 70 & 100 versions use 24bpp
						int expected_depth = p.device == Package.Device.QUAMEREL70_256MB || p.device == Package.Device.QUAMEREL70_1GB || p.device == Package.Device.QUAMEREL100 ? 24 : 16;

						if(width <= max_width && height <= max_height && depth == expected_depth)
						{
							rtn = true;
						}
					}

				}
			}
			catch{}
			
			return rtn;
		}
	}
}
