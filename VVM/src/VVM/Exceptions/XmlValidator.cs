/*
 * Decides whether an XML response reports success. Validate returns false only when a
 * VoiceMailResponse/isError element exists and its lowercased text is not "false". For example,
 * "False" passes while "true" or "0" fails. A missing element, or any exception during the lookup,
 * counts as valid.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using VVM;

namespace VVM.Exceptions
{
    class XmlValidator
    {
        private bool _isValid = false;

        public bool Validate(XmlNode xml)
        {
            // Reset on every call so that a previous result never carries over.
            _isValid = false;
            try
            {
                XmlNode node = xml.SelectSingleNode("//VoiceMailResponse/isError");

                if (node == null)
                {
                    _isValid = true;
                }
                else
                {
                    if (node.InnerText.ToLower() == "false")
                    {
                        _isValid = true;
                    }
                }

            }
            catch (Exception)
            {
                _isValid = true;
            }

            return _isValid;

        }

        // Display any validation errors.
        private void ValidationEvent(object source, ValidationEventArgs e)
        {
            //Flag any error
            _isValid = false;
        }
    }
}
