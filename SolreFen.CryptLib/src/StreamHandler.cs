namespace SolreFen.CryptLib
{
	using System;
	using System.IO;
	using System.Security.Cryptography;

	public class StreamHandler
	{
		// Le fichier de sortie en String pour le moment !!!! !!!
		private static string crypt;

		private static string key = "CHANGEME";


		private static FileStream fileoutstream;

		private static CryptoStream outcryptstream;
		
		private static MemoryStream outMemorystream;

		public static Stream getInputStream(String daFile)
		{
			// Création d'un flux d'entrée à partir d'un fichier qui a une cryptée.
			FileStream CryptedIn = new FileStream(daFile, FileMode.Open, FileAccess.Read); 
			// Stream  out, en mémoire
			MemoryStream MemoryStreamOut = new MemoryStream(); 

			//Création du service de cryptage
			DESCryptoServiceProvider descs = new DESCryptoServiceProvider(); 
			
			descs.Key = GetBytesFromString(key);
			descs.IV = descs.Key;    

			//Crée un flux en sortie vers le flux de Sortie "MemoryStreamOut" avec un service de cryptage 
			CryptoStream cs = new CryptoStream(MemoryStreamOut,descs.CreateDecryptor() , CryptoStreamMode.Write);
						
			// Décryptage en utilisant ce flux.
			long my = 0 ;
			long end = CryptedIn.Length; 
			try
			{
				while (my < end) 
				{ 
					byte[]  lu = new byte[100]; //Create a buffer
					int ret = CryptedIn.Read(lu,0,lu.Length); 
					cs.Write(lu, 0,ret); 
					my += ret; 
				} 
				cs.FlushFinalBlock(); 
			}
			catch
			{
				// A file that does not decrypt is released before the error goes on.
				CryptedIn.Close();
				throw;
			}
			
			// Repositionne le pointeur de lecture
			MemoryStreamOut.Seek(0, SeekOrigin.Begin);


			StreamReader ms = new StreamReader(MemoryStreamOut);			
			crypt = ms.ReadToEnd();

			cs.Close(); 
			CryptedIn.Close(); 
			MemoryStreamOut.Close(); 
			

			// The decrypted bytes as they are, so text in any encoding and binary data come back whole.
			return new MemoryStream(MemoryStreamOut.ToArray()) ; 
		}


		public static CryptoStream getOutputStream(string daFile)
		{
			// Création d'un flux de sortie dans un fichier qui a une crypté.
			try
			{
				File.Delete(daFile);
			}
			catch
			{}
			
			fileoutstream = new FileStream(daFile, FileMode.Create, FileAccess.Write); 
			
			//Création du service de cryptage
			DESCryptoServiceProvider descs = new DESCryptoServiceProvider(); 
			
			descs.Key = GetBytesFromString(key);
			descs.IV = descs.Key;    
			
			//Crée un flux en sortie vers le fichier passé en paramètre avec un service de cryptage 
			CryptoStream cs = new CryptoStream(fileoutstream,descs.CreateEncryptor() , CryptoStreamMode.Write);
			outcryptstream = cs;
			
			return cs; 
		}

		public static void closeOutStream()
		{
			// Closing the crypto stream writes its final block before the file is closed.
			if(outcryptstream != null)
			{
				outcryptstream.Close();
			}
			if(fileoutstream != null)
			{
				fileoutstream.Close();
			}
		}
		
		public static void cryptFile(string sourcefile, string filename)
		{
			   FileStream fileReadStream = new FileStream(sourcefile, FileMode.Open, FileAccess.Read); 
			   
			   CryptoStream cs = getOutputStream(filename);			
			   
			   // Copie du fichier
			   long my = 0 ;
			   long end = fileReadStream.Length; 
			   while (my < end) 
			   { 
				   byte[]  lu = new byte[100]; //Create a buffer
				   int ret = fileReadStream.Read(lu,0,lu.Length); 
				   cs.Write(lu, 0,ret); 
				   my += ret; 
			   } 
			   cs.Close(); 
			   
			   fileReadStream.Close(); 

		}

		public static Stream getOutputBuffer()
		{
			// Création d'un flux de sortie en mémoire
			outMemorystream = new MemoryStream();
					
			return outMemorystream;
		}

		public static void writeBuffer(string filename)
		{
			// Copie du buffer dans le fichier

			if(outMemorystream != null)
			{
				outMemorystream.Seek(0, SeekOrigin.Begin); 
	
				CryptoStream cs = getOutputStream(filename);				
			   			
			
				long my = 0 ;
				long end = outMemorystream.Length; 
				while (my < end) 
				{ 
					byte[]  lu = new byte[100]; //Create a buffer
					int ret = outMemorystream.Read(lu,0,lu.Length); 
					cs.Write(lu, 0,ret); 
					my += ret; 
				} 
			
				cs.FlushFinalBlock();
			
				cs.Close();
				outMemorystream.Close();		
			}
		}
		
		
		
		private static byte[] GetBytesFromString(string value)
		{
			return System.Text.Encoding.ASCII.GetBytes(value);
		}
	}
}
