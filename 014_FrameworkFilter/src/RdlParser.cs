/*
 * Implements IParser over a TextReader that the constructor stores in _rdl.
 */
using System;
using System.IO;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.Filter
{
    class RdlParser : IParser
    {
        TextReader _rdl;
        public RdlParser(TextReader rdl)
        {
            _rdl = rdl;
        }

        public Nii.JSON.JSONObject Parse()
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
