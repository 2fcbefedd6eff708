/*
 * Reads key:value text files into a KeyValueList through FileIO. Each line is trimmed, lines
 * starting with # are skipped, and a line containing a colon is split on colons; the first two
 * pieces become the key and the value. Entries go through AddKeyValue, so a repeated key
 * overwrites the earlier value. LoadBranch reads only blocks opened by a line starting with {
 * whose second word matches branch, each up to a line that is exactly }. Load uses the flat reader
 * when branch is null.
 */
using UnityEngine;

public static class KeyValueFile
{
	public static KeyValueList Load(string file,string branch)
	{
        if (branch == null) return LoadNonBranch(file);
        return LoadBranch(file,branch);
    }

    public static KeyValueList LoadNonBranch(string file)
    {
        KeyValueList list = new KeyValueList();
        FileIO io = new FileIO();
        if (io.OpenFileForRead(file))
        {
            // EndOfStream is tested only after each read, so at least one line is read once the
            // file opens.
            do
            {
                string line = io.In.ReadLine();
                if (line != null)
                {
                    line = line.Trim();
                    if (line.Length > 0)
                    {
                        if (!StringFn.IsLeft(line, "#") && line.Contains(":"))
                        {
                            // Split drops empty pieces and only word[0] and word[1] are used. So
                            // "key:" has one piece and is skipped, and "time:12:30" stores just
                            // "12".
                            string[] word = StringFn.Split(line, ':', true);
                            if (word.Length >= 2)
                            {
                                KeyValue kv = new KeyValue(word[0], word[1]);
                                if (word[0] != null)
                                {

                                    list.AddKeyValue(kv);
                                }
                            }
                        }
                    }
                }

            } while (!io.In.EndOfStream);
            io.CloseFile();
        }
        return list;
    }
    public static KeyValueList LoadBranch(string file, string branch)
    {
        KeyValueList list= new KeyValueList();
        FileIO io = new FileIO();
        if (io.OpenFileForRead(file))
        {
            do
            {
                string line = io.In.ReadLine();
                if (line != null)
                {
                    line = line.Trim();
                    if (!StringFn.IsLeft(line, "#"))
                    {
                        if (StringFn.IsLeft(line, "{"))
                        {
                            // Words splits on whitespace, so "{ audio" gives the words "{" and
                            // "audio" and matches branch "audio". "{audio" is a single word and
                            // never matches.
                            string[] word = StringFn.Words(line, true);
                            // A null branch, possible when LoadBranch is called directly, reads
                            // every block.
                            if ((word.Length >= 2 && word[1].Equals(branch)) || branch == null)
                            {
                                // Reads the block until a line equal to } or the end of the
                                // stream, then the outer loop carries on. Several blocks with the
                                // same name are therefore merged into one list.
                                do
                                {
                                    line = io.In.ReadLine();
                                    if (line == null) continue;
                                    line = line.Trim();

                                    if (line.Length > 0)
                                    {
                                        if (!StringFn.IsLeft(line, "#"))
                                        {
                                            if (line.Trim().Equals("}")) break;
                                            word = StringFn.Split(line, ':', true);
                                            if (word.Length >= 2)
                                            {
                                                KeyValue kv = new KeyValue(word[0], word[1]);
                                                if (word[0] != null) list.AddKeyValue(kv);
                                            }
                                        }
                                    }

                                } while (!io.In.EndOfStream);
                            }
                        }
                    }
                }
            } while (!io.In.EndOfStream);
            io.CloseFile();
        }
        else Debug.Log("file error : " + file);
        return list;
	}

   
}
