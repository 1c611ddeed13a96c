/*
 * Exception type with a default constructor and a message constructor.
 */
using System;

public class GeneralException : Exception {
  public GeneralException(){
  }

  public GeneralException(String message) : base(message) {
  }
}
